/*
 * Shows the briefing text for the saved level on the story panel and pauses the game until the
 * close button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {
	GameObject panelStory;
	string[] story = {"Chase the Intermediate Robbers and take them all out!",
		"Loads of hijacked cars have been taking by the smartest thieves.",
		"You as a police officer have to bring these criminals to justice.",
		"Hop in your police cop car as you chase them down in this crazy wild city!",
		"Don't let the robber getaway. His skills are Pro!",
		"Chase the Novice Robbers and take them all out!",
		"Smash the pedal down and take out the robber!",
		"Don't let the robber getaway. His skills are good!"};

	void Start () 
	{
		panelStory = GameObject.Find("PanelStory");
		// "Level 0" is a fixed prefix, so Level 3 shows as "Level 03".
		panelStory.transform.FindChild("txtLevel").GetComponent<Text>().text 
			= "Level 0" + Preferences.Instance.Level;
		// Level maps to array index Level-1, so Level 1 shows story[0]; only levels 1 to 8 have
		// text.
		panelStory.transform.FindChild("txtStory").GetComponent<Text>().text
			= story[(Preferences.Instance.Level) - 1];
		
		// Stops scaled time and physics while the panel is open; btnCloseStory sets the scale back
		// to 1.
		Time.timeScale = 0;
	}
	
	public void btnCloseStory()
	{
		panelStory.SetActive(false);
		Time.timeScale = 1;
	}
}
