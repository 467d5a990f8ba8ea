/*
 * Shows the score and slides the main menu out for level selection; its static helpers lift the
 * store button and ease it back down.
 */
using UnityEngine;

public class MainMenuUI : MonoBehaviour 
{
	private void Start()
	{
		ResetAnimatedButtons();
	}

	public void Play() 
	{
		GameObject.Find("_score").GetComponent<tk2dTextMesh>().text=Preferences.Instance.Score.ToString();

		AnimateButtons();
		
		iTween.MoveTo(GameObject.Find("1_MainMenu"), iTween.Hash("x", -10));
		iTween.MoveTo(GameObject.Find("2_LevelSelection"), iTween.Hash("x", 0));
	}

	private void ResetDefaults() 
	{
		Preferences.Instance.Reset();
	}

	public static void ResetAnimatedButtons()
	{
		// Keeps the store button's x and z and moves it straight to y = 3.
		Vector3 target = new Vector3(GameObject.Find("_store_btn").transform.position.x, 3f, GameObject.Find("_store_btn").transform.position.z);
		GameObject.Find("_store_btn").transform.position = target;
	}

	public static void AnimateButtons() 
	{
		// Eases the store button from there to y = 1.808074.
		iTween.MoveTo(GameObject.Find("_store_btn"), iTween.Hash("y", 1.808074));
	}
}
