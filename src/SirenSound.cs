/*
 * Plays its audio whenever the chase car comes within 50 units and the audio is not already
 * playing.
 */
using UnityEngine;

public class SirenSound : MonoBehaviour {

	private GameObject theif;

	private void Start()
	{
		// The chase car is looked up 1 second after Start rather than in Start itself.
		Invoke("LateStart",1.0f);
	}

	private void LateStart()
	{
		theif=GameObject.Find("Chase_Car_AI(Clone)");
	}
	
	private void Update () {
		if(theif && Vector3.Distance(gameObject.transform.position,theif.transform.position)<50.0f)
		{
			if(!audio.isPlaying)
			{
				Debug.Log("audio");
				audio.Play();
			}
		}
	}
}
