/*
 * Drives the main menu canvas: it switches between the home, season and car panels, pages a car
 * index through the car models and their power displays, and sells cars for score. Unlock flags,
 * score, city, level and the chosen car all live in Preferences.Instance, which the season objects
 * read when CityCommon messages them. Start must run before any button handler, because it looks
 * up the texts, buttons and panels those handlers use. RaceStart stores the player car, falling
 * back to car 0 when the shown car is locked, and then loads the gameplay scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class CanvasMenu : MonoBehaviour {

	private GameObject scene;
	private GameObject level;
	private GameObject carSelection;
	private GameObject imgbg;
	public GameObject panelHome;
	public GameObject panelSeason;
	public GameObject panelCar;
	public GameObject panelSettings;
	public GameObject panelStore;

	public List<GameObject> seasons=new List<GameObject>();
	public List<Transform> myCars=new List<Transform>();
	public List<GameObject> myPower=new List<GameObject>();

	private int carIndex;
	private GameObject mainCamera;
	private Animator animator;
	private Text txtScore;
	private Button btnUnlockCar;
	private Text txtCarPrice;
	/// <summary>
	/// Price per car index; its five entries mean carIndex must stay within 0 to 4 wherever this
	/// list is read.
	/// </summary>
	private List<int> carPrice=new List<int>(){0,4000,6000,10000,20000};
	public Button btnCityB;
	private GameObject panelNoMoney;
	private GameObject PoliceStore;
	private Toggle toggleSeasonSelection;
	public Sprite season1;
	public Sprite season2;
	public bool amazon;

	private void Start ()
	{		
		// Runs before any field is read below, so the score shown is the value after
		// this call.
		Preferences.Instance.Reset();

		// GameObject.Find returns only active objects, so every name looked up here must be active
		// in the scene when Start runs.
		panelNoMoney = GameObject.Find("PanelNoMoney");
		PoliceStore = GameObject.Find("PoliceStore");
		toggleSeasonSelection = GameObject.Find("ToggleSeasonSelection").GetComponent<Toggle>();

		animator = gameObject.GetComponent<Animator> ();
		mainCamera = GameObject.Find("MainCamera");
		scene = GameObject.Find("_citySelection");
		level = GameObject.Find("_levelSelection");
		carSelection = GameObject.Find("_carSelection");
		imgbg = GameObject.Find ("Imagebg");
		txtScore=GameObject.Find("txtScore").GetComponent<Text>();
		txtCarPrice=GameObject.Find("txtCarPrice").GetComponent<Text>();
		txtScore.text=Preferences.Instance.Score.ToString();
		btnUnlockCar=GameObject.Find("btnUnlockCar").GetComponent<Button>();
		btnUnlockCar.gameObject.SetActive(false);

		GSSdk.Instance.LogScreen("Main menu");
		// Needs toggleSeasonSelection found above; it sets the starting city and season panel from
		// the toggle's current state.
		ToggleSeasonSelection ();
		btnHome ();
		RandomCarsOnStart ();
		gameObject.GetComponent<Animator> ().Play ("storeClose");
	}

	private void RandomCarsOnStart()
	{
		foreach(Transform x in myCars)
		{
			x.gameObject.SetActive(false);
		}

		// The integer Range excludes its upper bound, so r is 0 or 1 and the menu shows either car
		// 0 or car 4.
		int r=UnityEngine.Random.Range(0,2);
		
		if(r==0)
		{
			myCars[0].gameObject.SetActive(true);
		}
		else if(r==1)
		{
			myCars[4].gameObject.SetActive(true);
		}
		else
		{
			myCars[0].gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Stores the city, then asks both season objects to rebuild their level locks for it;
	/// DontRequireReceiver means no error is raised when an object has no RegenerateLocking method.
	/// </summary>
	private void CityCommon(int cityNumber)
	{
		Preferences.Instance.City=cityNumber;
		Debug.Log("City : "+Preferences.Instance.City);
		seasons[0].SendMessage("RegenerateLocking",cityNumber,SendMessageOptions.DontRequireReceiver);
		seasons[1].SendMessage("RegenerateLocking",cityNumber,SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Stores the chosen level and opens the car panel with only the car at carIndex shown.
	/// </summary>
	private void LevelCommon(int levelNumber)
	{
		panelHome.SetActive(false);
		panelSeason.SetActive(false);
		panelCar.SetActive(true);
		Preferences.Instance.Level = levelNumber;
		foreach(Transform x in myCars)
		{
			x.gameObject.SetActive(false);
		}
		myCars [carIndex].gameObject.SetActive (true);
	}

	public void BtnCarSelection()
	{
		foreach(Transform x in myCars)
		{
			x.gameObject.SetActive(false);
		}
		myCars [carIndex].gameObject.SetActive (true);
		panelHome.SetActive(false);
		panelSeason.SetActive(false);
		panelCar.SetActive(true);
	}

	public void NextCar()
	{
		// Stops at the last car rather than wrapping; myPower is indexed by carIndex too, so it
		// needs at least as many entries as myCars.
		if (carIndex < myCars.Count - 1) {
						carIndex++;
						foreach (Transform x in myCars) {
								x.gameObject.SetActive (false);
						}
			
						myCars [carIndex].gameObject.SetActive (true);

			for(int i=0;i<myPower.Count;i++)
			{
				myPower[i].SetActive(false);
			}
			myPower[carIndex].SetActive(true);
			commonSwitchCar();
				}
	}

	public void PreviousCar()
	{
		// Stops at car 0 rather than wrapping to the last car.
		if (carIndex > 0) {
						carIndex--;
						foreach (Transform x in myCars) {
								x.gameObject.SetActive (false);
						}
			
						myCars [carIndex].gameObject.SetActive (true);
			for(int i=0;i<myPower.Count;i++)
			{
				myPower[i].SetActive(false);
			}
			myPower[carIndex].SetActive(true);
			commonSwitchCar();
			
				}
	}

	private void commonSwitchCar()
	{
		// Car 0 never shows a price; cars 1 to 4 show the price and unlock button only while their
		// unlock flag is 0.
		switch(carIndex)
		{
		case 0:
			txtCarPrice.gameObject.SetActive(false);
			btnUnlockCar.gameObject.SetActive(false);
			break;
		case 1:
			if(Preferences.Instance.UnlockCar2==0)
			{
				txtCarPrice.gameObject.SetActive(true);
				btnUnlockCar.gameObject.SetActive(true);
			}
			else{
				txtCarPrice.gameObject.SetActive(false);
				btnUnlockCar.gameObject.SetActive(false);
			}
			break;
		case 2:
			if(Preferences.Instance.UnlockCar3==0)
			{
				txtCarPrice.gameObject.SetActive(true);
				btnUnlockCar.gameObject.SetActive(true);
			}
			else{
				txtCarPrice.gameObject.SetActive(false);
				btnUnlockCar.gameObject.SetActive(false);
			}
			break;
		case 3:
			if(Preferences.Instance.UnlockCar4==0)
			{
				txtCarPrice.gameObject.SetActive(true);
				btnUnlockCar.gameObject.SetActive(true);
			}
			else{
				txtCarPrice.gameObject.SetActive(false);
				btnUnlockCar.gameObject.SetActive(false);
			}
			break;
		case 4:
			if(Preferences.Instance.UnlockCar5==0)
			{
				txtCarPrice.gameObject.SetActive(true);
				btnUnlockCar.gameObject.SetActive(true);
			}
			else{
				txtCarPrice.gameObject.SetActive(false);
				btnUnlockCar.gameObject.SetActive(false);
			}
			break;
		}
		txtCarPrice.text=carPrice[carIndex].ToString();
	}

	private void HidePanelNoMoney()
	{
		panelNoMoney.SetActive(false);

		PoliceStore.GetComponent<Soomla.Store.Example.PoliceStoreInApp>().OpenStore();
	}

	/// <summary>
	/// Car 0 has no case, so pressing unlock on it does nothing. Example: with a score of 5000, car
	/// index 1 costs 4000, so its flag becomes 1 and the score drops to 1000; index 2 costs 6000,
	/// which exceeds 5000, so commonNoMoney runs instead.
	/// </summary>
	public void UnlockCar()
	{
		switch(carIndex)
		{
		case 1:
			if(carPrice[carIndex]<=Preferences.Instance.Score)
			{
				Preferences.Instance.UnlockCar2=1;
				txtCarPrice.gameObject.SetActive(false);
				btnUnlockCar.gameObject.SetActive(false);
				Preferences.Instance.Score-=carPrice[carIndex];
				txtScore.text=Preferences.Instance.Score.ToString();
				GSSdk.Instance.LogEvent("Car Unlocking","Unlocked","Car 2",carPrice[carIndex]);
			}
			else{
				commonNoMoney();
			}
			break;
		case 2:
			if(carPrice[carIndex]<=Preferences.Instance.Score)
			{
				Preferences.Instance.UnlockCar3=1;
				txtCarPrice.gameObject.SetActive(false);
				btnUnlockCar.gameObject.SetActive(false);
				Preferences.Instance.Score-=carPrice[carIndex];
				txtScore.text=Preferences.Instance.Score.ToString();
				GSSdk.Instance.LogEvent("Car Unlocking","Unlocked","Car 3",carPrice[carIndex]);
			}
			else{
				commonNoMoney();
			}
			break;
		case 3:
			if(carPrice[carIndex]<=Preferences.Instance.Score)
			{
				Preferences.Instance.UnlockCar4=1;
				txtCarPrice.gameObject.SetActive(false);
				btnUnlockCar.gameObject.SetActive(false);
				Preferences.Instance.Score-=carPrice[carIndex];
				txtScore.text=Preferences.Instance.Score.ToString();
				GSSdk.Instance.LogEvent("Car Unlocking","Unlocked","Car 4",carPrice[carIndex]);
			}
			else{
				commonNoMoney();
			}
			break;
		case 4:
			if(carPrice[carIndex]<=Preferences.Instance.Score)
			{
				Preferences.Instance.UnlockCar5=1;
				txtCarPrice.gameObject.SetActive(false);
				btnUnlockCar.gameObject.SetActive(false);
				Preferences.Instance.Score-=carPrice[carIndex];
				txtScore.text=Preferences.Instance.Score.ToString();
				GSSdk.Instance.LogEvent("Car Unlocking","Unlocked","Car 5",carPrice[carIndex]);
			}
			else{
				commonNoMoney();
			}
			break;
		}
	}

	/// <summary>
	/// Shows the no-money panel for 2 seconds, after which HidePanelNoMoney hides it and opens the
	/// in-app store.
	/// </summary>
	private void commonNoMoney()
	{
		Debug.Log("No Money");
		panelNoMoney.SetActive(true);
		Invoke("HidePanelNoMoney",2.0f);
	}

	public void RaceStart()
	{
		// Logs the car stored from before this call, since PlayerCar is reset on the next line.
		Debug.Log("Player Selected car number : "+Preferences.Instance.PlayerCar);
		Preferences.Instance.PlayerCar=0;
		// Only an unlocked car is stored; a locked car, or index 0, leaves PlayerCar at 0.
		switch(carIndex)
		{
		case 1:
			if(Preferences.Instance.UnlockCar2==1)
			{
				Preferences.Instance.PlayerCar=carIndex;
			}
			else{
				Preferences.Instance.PlayerCar=0;
			}
			break;
		case 2:
			if(Preferences.Instance.UnlockCar3==1)
			{
				Preferences.Instance.PlayerCar=carIndex;
			}
			else{
				Preferences.Instance.PlayerCar=0;
			}
			break;
		case 3:
			if(Preferences.Instance.UnlockCar4==1)
			{
				Preferences.Instance.PlayerCar=carIndex;
			}
			else{
				Preferences.Instance.PlayerCar=0;
			}
			break;
		case 4:
			if(Preferences.Instance.UnlockCar5==1)
			{
				Preferences.Instance.PlayerCar=carIndex;
			}
			else{
				Preferences.Instance.PlayerCar=0;
			}
			break;
		}

		// Starts the device's busy spinner before the scene load so it shows while GamePlay loads.
		StartDialog();
		Application.LoadLevel("GamePlay");
	}

	public static void StartDialog()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedLarge);
		Handheld.StartActivityIndicator();
	}

	public void btnPlay()
	{
		panelHome.SetActive(false);
		panelSeason.SetActive(true);
		panelCar.SetActive(false);
	}

	public void btnHome()
	{
		panelHome.SetActive(true);
		panelSeason.SetActive(false);
		panelCar.SetActive(false);
	}

	public void btnMoreFun()
	{
		Application.OpenURL(GSSdk.Instance.MoreFunURL());
	}

	public void btnRateUs()
	{
		Application.OpenURL(GSSdk.Instance.RateUsURL());
	}

	public void btnExit()
	{
		Application.Quit();
	}

	public void btnBackCitySelection()
	{
		animator.Play("citySelectionBtnBack");
	}
	
	public void btnBackLevelSelection()
	{
		animator.Play("levelSelectionBack");
	}

	public void btnBackCarSelection()
	{
		animator.Play("carSelectionBtnBack");
	}

	/// <summary>
	/// On selects season 1 with city 1 and its background sprite; off selects season 2 with city 2.
	/// </summary>
	public void ToggleSeasonSelection()
	{
		if(toggleSeasonSelection.isOn)
		{
			seasons[0].gameObject.SetActive(true);
			seasons[1].gameObject.SetActive(false);
			toggleSeasonSelection.gameObject.transform.FindChild("Background").GetComponent<Image>().sprite=season1;
			CityA();
		}
		else{
			seasons[0].gameObject.SetActive(false);
			seasons[1].gameObject.SetActive(true);
			toggleSeasonSelection.gameObject.transform.FindChild("Background").GetComponent<Image>().sprite=season2;
			CityB();
		}
	}

	/// <summary>
	/// CityA to CityE map to city numbers 1 to 5.
	/// </summary>
	public void CityA()
	{
		CityCommon(1);
	}
	
	public void CityB()
	{
		CityCommon(2);
	}

	public void CityC()
	{
		CityCommon(3);
	}

	public void CityD()
	{
		CityCommon(4);
	}

	public void CityE()
	{
		CityCommon(5);
	}

	/// <summary>
	/// Level1 to Level8 map to level numbers 1 to 8; each opens the car panel.
	/// </summary>
	public void Level1()
	{
		LevelCommon(1);
	}

	public void Level2()
	{
		LevelCommon(2);
	}

	public void Level3()
	{
		LevelCommon(3);
	}

	public void Level4()
	{
		LevelCommon(4);
	}

	public void Level5()
	{
		LevelCommon(5);
	}

	public void Level6()
	{
		LevelCommon(6);
	}

	public void Level7()
	{
		LevelCommon(7);
	}

	public void Level8()
	{
		LevelCommon(8);
	}
}
