/*
 * Sets up a store-specific build: Awake points the GSSdk component on the same object at
 * amRateUsURL for its rate-us and more-games links and hides both store buttons, then Start
 * removes ads, hides the banner and unlocks both cities and cars 2 to 5 through Preferences.
 */
using UnityEngine;

public class AmazonSettings : MonoBehaviour {

    public string amRateUsURL = "http://www.amazon.com/gp/mas/dl/android?p=com.police.simulator";
    public string amMoreFun;
    public GameObject btnStore;
    public GameObject btnStoreOnTopBar;

	// Use this for initialization
	void Awake () {
        Debug.Log("Its developing for AMAZON STORE!!!");

        // The more-games link adds its parameter with "&", which relies on amRateUsURL already
        // having a query string, as the default value does.
        amMoreFun = amRateUsURL + "&showAll=1";
        this.gameObject.GetComponent<GSSdk>().gpRateUsURL = amRateUsURL;
        this.gameObject.GetComponent<GSSdk>().gpMoreFunURL = amMoreFun;

        btnStore.gameObject.SetActive(false);
        btnStoreOnTopBar.gameObject.SetActive(false);
	}

    // Use this for initialization
    void Start()
    {
        Debug.Log("All ads are removed successfuly");
        Preferences.Instance.RemoveAds = 1; 
        GSSdk.Instance.HideBanner();

        Debug.Log("All levels unlocked successfuly");
        Preferences.Instance.UnlockCityA = 8;
        Preferences.Instance.CityBState = 1;
        Preferences.Instance.UnlockCityB = 8;  

        Debug.Log("All cars unlocked successfuly");
        Preferences.Instance.UnlockCar2 = 1;
        Preferences.Instance.UnlockCar3 = 1;
        Preferences.Instance.UnlockCar4 = 1;
        Preferences.Instance.UnlockCar5 = 1;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
