using UnityEngine;

public class CuTsceneHeli : MonoBehaviour
{
	// The level 1 helicopter: once the objective is read, its flight animation takes it on to the landing zone.
	public void OKObjective()
	{
		GetComponent<Animator>().enabled = true;
	}
}
