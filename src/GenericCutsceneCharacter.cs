/*
 * On wake, enables the child whose index is the saved character number, showing that character in
 * the cutscene.
 */
using UnityEngine;

public class GenericCutsceneCharacter : MonoBehaviour
{

	// Use this for initialization
	private void Awake ()
    {
        this.gameObject.transform.GetChild(PlayerPrefs.GetInt(MyGameConstants.characterPrefs)).gameObject.SetActive(true);
        Debug.Log("GeenericCutsceneNumber: "+PlayerPrefs.GetInt(MyGameConstants.characterPrefs));
	}
	
}
