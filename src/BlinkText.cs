/*
 * Alternately activates and deactivates its own game object every blinkRate seconds, starting 0.1
 * s after Start.
 */
using UnityEngine;

public class BlinkText : MonoBehaviour {

	public float blinkRate=0.3f;
	private bool flag=true;
	// Use this for initialization
	void Start () {
		InvokeRepeating("Blinking",0.1f,blinkRate);
	}
	
	private void Blinking()
	{
		if(flag==true)
		{
			gameObject.SetActive(true);
			flag=false;
		}
		else
		{
			gameObject.SetActive(false);
			flag=true;
		}
	}
}
