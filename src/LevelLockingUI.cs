/*
 * Enables or locks a season's level buttons from the unlock counts in Preferences, once at Start
 * and again whenever RegenerateLocking is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelLockingUI : MonoBehaviour {

	public List<Button> LevelButtonsList=new List<Button>();
	public Sprite unlockImage;
	public Sprite LockImage;
	public bool season1=true;
	private void Start () {
		if(season1)
		{
			RegenerateLocking(1);
		}
		else{
			RegenerateLocking(2);
		}
	}
	
	/// <summary>
	/// val 1 reads the city A count and val 2 the city B count; any other value leaves every button
	/// unchanged.
	/// </summary>
	private void RegenerateLocking(int val)
	{
		for (int x=0;x<LevelButtonsList.Count;x++) {
			switch (val) {
			case 1:
				Debug.Log("City A Unlock "+Preferences.Instance.UnlockCityA);
				// Buttons below the count open. Example: with UnlockCityA at 3, buttons 0 to 2 are
				// enabled with no lock overlay and button 3 onward is disabled and shows
				// LockImage.
				if (x < Preferences.Instance.UnlockCityA) {
					LevelButtonsList [x].enabled = true;
					LevelButtonsList[x].gameObject.transform.FindChild("lock").GetComponent<Image>().overrideSprite=null;
				} else {
					LevelButtonsList [x].enabled = false;
					LevelButtonsList[x].gameObject.transform.FindChild("lock").GetComponent<Image>().overrideSprite=LockImage;
				}
				break;
			case 2:
				Debug.Log("City B Unlock "+Preferences.Instance.UnlockCityB);
				if (x < Preferences.Instance.UnlockCityB) {
					LevelButtonsList [x].enabled = true;
					LevelButtonsList[x].gameObject.transform.FindChild("lock").GetComponent<Image>().overrideSprite=null;
				} else {
					LevelButtonsList [x].enabled = false;
					LevelButtonsList[x].gameObject.transform.FindChild("lock").GetComponent<Image>().overrideSprite=LockImage;
				}
				// While CityBState is 0, button 0 is locked as well, even when the unlock count
				// would open it.
				if(Preferences.Instance.CityBState==0)
				{
					LevelButtonsList [0].enabled = false;
					LevelButtonsList[0].gameObject.transform.FindChild("lock").GetComponent<Image>().overrideSprite=LockImage;
				}
				break;
			}
		}
	}
}
