/*
 * Slides the car-selection screen out along x and brings in either the upgrades or the
 * level-selection screen.
 */
using UnityEngine;

public class CarSelectionUI : MonoBehaviour {

	private void Next() 
	{
		iTween.MoveTo(GameObject.Find("3_CarSelection"), iTween.Hash("x", -10));
		iTween.MoveTo(GameObject.Find("_Upgrades"), iTween.Hash("x", 0));
		
		// Puts the store button back at y = 3 and then eases it down again.
		MainMenuUI.ResetAnimatedButtons();
		
		MainMenuUI.AnimateButtons();
	}
	
	private void Back() 
	{
		iTween.MoveTo(GameObject.Find("3_CarSelection"), iTween.Hash("x", 10));
		iTween.MoveTo(GameObject.Find("2_LevelSelection"), iTween.Hash("x", 0));
		
		MainMenuUI.ResetAnimatedButtons();
		
		MainMenuUI.AnimateButtons();
	}	
}
