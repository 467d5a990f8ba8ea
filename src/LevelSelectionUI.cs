/*
 * Slides level selection out to x = -10 for car selection, or back to x = 10 for the main menu.
 */
using UnityEngine;

public class LevelSelectionUI : MonoBehaviour {
	private void Next() 
	{
		iTween.MoveTo(GameObject.Find("2_LevelSelection"), iTween.Hash("x", -10));
		iTween.MoveTo(GameObject.Find("3_CarSelection"), iTween.Hash("x", 0));
		
		MainMenuUI.ResetAnimatedButtons();
		
		MainMenuUI.AnimateButtons();
	}
	
	private void Back() 
	{
		iTween.MoveTo(GameObject.Find("1_MainMenu"), iTween.Hash("x", 0));
		iTween.MoveTo(GameObject.Find("2_LevelSelection"), iTween.Hash("x", 10));
		// Back resets the store button to y = 3 but does not ease it down again.
		MainMenuUI.ResetAnimatedButtons();
	}
}
