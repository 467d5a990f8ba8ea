using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoType : MonoBehaviour {

	public AudioClip sound;
	public float letterPause = 0.1f;
	private string message;
	void Start () {
		message=gameObject.GetComponent<Text>().text;
		gameObject.GetComponent<Text>().text=string.Empty;
		// Retypes the text every 3 seconds. A message longer than 3 / letterPause letters (30 at
		// 0.1 s) is cut off when the next pass stops it and starts again.
		InvokeRepeating("RepeatType",0f,3f);
	}

	private void RepeatType()
	{
		StopAllCoroutines();
		gameObject.GetComponent<Text>().text=string.Empty;
		StartCoroutine(TypeText());
	}

	private IEnumerator TypeText () {
		foreach (char letter in message.ToCharArray()) {
			gameObject.GetComponent<Text>().text+=letter;
			if (sound)
				audio.PlayOneShot (sound);
			yield return new WaitForSeconds (letterPause);
		}
	}
}
