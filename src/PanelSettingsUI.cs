/*
 * Settings panel: it loads the music volume and control scheme from Preferences into its controls
 * and writes them back as the player changes them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSettingsUI : MonoBehaviour {

	public Toggle toggleTouchButtons;
	public Toggle toggleSteering;
	public Slider sliderMusic;
	private Animator animator;
	private static PanelSettingsUI instance = null;

	/// <summary>
	/// The first instance keeps its game object across scene loads; any later one destroys only
	/// this component, leaving its game object in place.
	/// </summary>
	private void Awake()
	{
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(this);
		}
	}

	private void Start () {
		animator = gameObject.GetComponent<Animator> ();
		sliderMusic.value=Preferences.Instance.MusicVolume;

		// A PlayerControl of 1 means touch buttons and 2 means steering; any other value leaves
		// the toggles as they are set in the scene.
		if(Preferences.Instance.PlayerControl==1)
		{
			toggleTouchButtons.isOn=true;
			toggleSteering.isOn=false;
		}
		else if(Preferences.Instance.PlayerControl==2)
		{
			toggleTouchButtons.isOn=false;
			toggleSteering.isOn=true;
		}
	}
	
	public void SettingsOpen()
	{
		gameObject.GetComponent<Animator> ().Play ("settingsOpen");
	}
	
	public void SettingsClose()
	{
		gameObject.GetComponent<Animator> ().Play ("settingsClose");
	}

	public void SliderMusicChanged()
	{
		Debug.Log("Music volume "+sliderMusic.value);
		Preferences.Instance.MusicVolume=sliderMusic.value;
		// Tells the music manager to apply the volume just stored.
		GameObject.Find("_AllAudios").GetComponent<MusicManager>().MusicVolumeChanged();
	}

	/// <summary>
	/// Writes only when switched on; switching a toggle off leaves PlayerControl unchanged.
	/// </summary>
	public void ToggleTouchButtons()
	{
		if(toggleTouchButtons.isOn)
		{
			Preferences.Instance.PlayerControl=1;
		}
	}

	public void ToggleSteering()
	{
		if(toggleSteering.isOn)
		{
			Preferences.Instance.PlayerControl=2;
		}
	}
}
