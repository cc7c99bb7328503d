/*
 * On wake, reads the saved character number and enables the matching parachute model from the
 * ParachuteChar array.
 */
using UnityEngine;

public class LandingParachuteChar : MonoBehaviour {

    public GameObject[] ParachuteChar;
    public int characternumb;

	// Use this for initialization
	void Awake ()
    {
        characternumb = PlayerPrefs.GetInt(MyGameConstants.characterPrefs);
        ParachuteChar[characternumb].gameObject.SetActive(true);
        Debug.Log("LandingCharacterNum: " + characternumb);
	}
	
}
