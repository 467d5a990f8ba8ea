// Stand-in for the GSSdk ad and analytics SDK (an ad service, not rebuilt): it prints each call and
// sends nothing anywhere. Instance is the first one awake, kept across scene loads.
using UnityEngine;

public class GSSdk : MonoBehaviour
{
    public static GSSdk Instance { get; private set; }
    public string gpRateUsURL = "market://details?id=com.police.simulator";
    public string gpMoreFunURL = "market://search?q=police";
    bool bannerHidden;

    void Awake()
    {
        if (Instance != null) return;
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public string RateUsURL() => gpRateUsURL;
    public string MoreFunURL() => gpMoreFunURL;
    public void HideBanner() { bannerHidden = true; Debug.Log("GSSdk: banner hidden"); }
    public void LogScreen(string screen) => Debug.Log("GSSdk: screen " + screen);
    public void LogEvent(string category, string action, string label, long value) => Debug.Log($"GSSdk: event {category} / {action} / {label} / {value}");
    public override string ToString() => $"GSSdk rateUs={gpRateUsURL} moreFun={gpMoreFunURL} bannerHidden={bannerHidden}";
}
