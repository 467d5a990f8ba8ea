/// <summary>
/// Lists ad networks and ad formats; EMPTY, as member zero, is the enum's default value.
/// </summary>
public enum AdNetwork {

	EMPTY,
	ADMOBINTERSTITIAL,
	LEADBOLTALERT, 
	LEADBOLTINTERSTITIAL,
	LEADBOLTAUDIO,
	CHARTBOOST,
	HEYZAP,
	REVMOB
	
}
