/*
 * Keeps the game's saved settings and progress in one shared object that is created on first use
 * and backed by Unity's PlayerPrefs. The constructor calls Load, so Load's defaults replace the
 * field initializers before any caller reads a value. Each property setter stores its value and
 * then calls Save, which writes every key again, so one assignment flushes the whole set to disk.
 */
using UnityEngine;

public class Preferences 
{
	/// <summary>
	/// Created the first time Instance is read and kept for the rest of the run.
	/// </summary>
	private static Preferences _instance;
	private int _removeAds;
	private int _level = 1;
	private int _score;
	private int _rateUs;
	
	private float _engine = 150;
	private float _steering = 20;
	private float _brake = 2000;
	private float _fuel = 200;
	
	private int _playerCar;
	private int _city = 1;
	
	private int _unlockCityA = 1;
	private int _unlockCityB = 1;
	
	private int _unlockCar2 = 0;
	private int _unlockCar3 = 0;
	private int _unlockCar4 = 0;
	private int _unlockCar5 = 0;
	
	private int _cityBState = 0;
	
	private int _playerControl = 1;
	private float _musicVolume = 0.7f;


	private Preferences()
	{
		// Loading here means the first Instance access already sees stored values; on a fresh
		// install each Get call returns its second argument, so Level becomes 1.
		Load();
	}

	public static Preferences Instance
	{
		get
		{
			// Lazy creation: PlayerPrefs is only read the first time a caller asks for the
			// instance.
			if (_instance == null)
			{
				_instance = new Preferences();
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// Copies each stored key into its field, or the given default when the key is absent; the key
	/// names must stay matched with those in Save.
	/// </summary>
	private void Load()
	{
		_removeAds = PlayerPrefs.GetInt("removeAds", 0);
		_level = PlayerPrefs.GetInt("level", 1);
		_score = PlayerPrefs.GetInt("score", 0);
		_rateUs = PlayerPrefs.GetInt("rateUs", 0);
		
		_engine = PlayerPrefs.GetFloat("engine", 150);
		_steering = PlayerPrefs.GetFloat("steering", 20);
		_brake = PlayerPrefs.GetFloat("brake", 2000);
		_fuel = PlayerPrefs.GetFloat("fuel", 200);
		
		_playerCar = PlayerPrefs.GetInt("playerCar", 1);
		_city = PlayerPrefs.GetInt("city", 1);
		
		_unlockCityA = PlayerPrefs.GetInt("unlockCityA", 1);
		_unlockCityB = PlayerPrefs.GetInt("unlockCityB", 1);	
		_unlockCar2 = PlayerPrefs.GetInt("unlockCar2",0);
		_unlockCar3 = PlayerPrefs.GetInt("unlockCar3",0);
		_unlockCar4 = PlayerPrefs.GetInt("unlockCar4",0);
		_unlockCar5 = PlayerPrefs.GetInt("unlockCar5",0);
		
		_cityBState = PlayerPrefs.GetInt("cityBState", 0);
		
		_playerControl = PlayerPrefs.GetInt("playerControl", 1);		
		_musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.7f);
	}

	/// <summary>
	/// Writes all fields back, not just the one that changed, then PlayerPrefs.Save flushes to
	/// disk; because every setter calls this, a run of assignments rewrites the full set each time.
	/// </summary>
	private void Save()
	{
		PlayerPrefs.SetInt("removeAds", _removeAds);
		PlayerPrefs.SetInt("level", _level);
		PlayerPrefs.SetInt("score", _score);
        PlayerPrefs.SetInt("rateUs", _rateUs);

		PlayerPrefs.SetFloat("engine", _engine);
		PlayerPrefs.SetFloat("steering", _steering);
		PlayerPrefs.SetFloat("brake", _brake);
		PlayerPrefs.SetFloat("fuel", _fuel);
		
		PlayerPrefs.SetInt("playerCar", _playerCar);
		PlayerPrefs.SetInt("city", _city);
		
		PlayerPrefs.SetInt("unlockCityA", _unlockCityA);
		PlayerPrefs.SetInt("unlockCityB", _unlockCityB);
		
		PlayerPrefs.SetInt("unlockCar2",_unlockCar2);
		PlayerPrefs.SetInt("unlockCar3",_unlockCar3);
		PlayerPrefs.SetInt("unlockCar4",_unlockCar4);
		PlayerPrefs.SetInt("unlockCar5",_unlockCar5);
		
		PlayerPrefs.SetInt("cityBState", _cityBState);
		
		PlayerPrefs.SetInt("playerControl", _playerControl);
		PlayerPrefs.SetFloat("musicVolume", _musicVolume);
		
		PlayerPrefs.Save();
	}

	/// <summary>
	/// DeleteAll clears every PlayerPrefs key of the app, including keys not handled here; the Load
	/// that follows resets each field to its default, e.g. Level 1 and Score 0.
	/// </summary>
	public void Reset()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		
		Load();
	}

	/// <summary>
	/// Every property below follows one pattern: the getter returns the cached field, and the
	/// setter assigns it and calls Save at once.
	/// </summary>
	public int RemoveAds
	{
		get { return _removeAds; }
		set { _removeAds = value; Save(); }
	}

	public int Level
	{
		get { return _level; }
		set { _level = value; Save(); }
	}

	public int Score
	{
		get { return _score; }
		set { _score = value; Save(); }
	}

	public int RateUs
	{
		get { return _rateUs; }
		set { _rateUs = value; Save(); }
	}

	/// <summary>
	/// The four car values are floats and go through GetFloat and SetFloat; their defaults are 150,
	/// 20, 2000 and 200.
	/// </summary>
	public float Engine
	{
		get { return _engine; }
		set { _engine = value; Save(); }
	}

	public float Steering
	{
		get { return _steering; }
		set { _steering = value; Save(); }
	}
	
	public float Brake
	{
		get { return _brake; }
		set { _brake = value; Save(); }
	}

	public float Fuel
	{
		get { return _fuel; }
		set { _fuel = value; Save(); }
	}
	
	public int PlayerCar
	{
		get { return _playerCar; }
		set { _playerCar = value; Save(); }
	}
	
	public int City
	{
		get { return _city; }
		set { _city = value; Save(); }
	}
	
	public int UnlockCityA
	{
		get { return _unlockCityA; }
		set { _unlockCityA = value; Save(); }
	}
	
	public int UnlockCityB
	{
		get { return _unlockCityB; }
		set { _unlockCityB = value; Save(); }
	}
	
	public int UnlockCar2
	{
		get { return _unlockCar2; }
		set { _unlockCar2 = value; Save(); }
	}
	
	public int UnlockCar3
	{
		get { return _unlockCar3; }
		set { _unlockCar3 = value; Save(); }
	}
	
	public int UnlockCar4
	{
		get { return _unlockCar4; }
		set { _unlockCar4 = value; Save(); }
	}
	
	public int UnlockCar5
	{
		get { return _unlockCar5; }
		set { _unlockCar5 = value; Save(); }
	}
	
	public int CityBState
	{
		get { return _cityBState; }
		set { _cityBState = value; Save(); }
	}

	public int PlayerControl
	{
		get { return _playerControl; }
		set { _playerControl = value; Save(); }
	}
	
	public float MusicVolume
	{
		get { return _musicVolume; }
		set { _musicVolume = value; Save(); }
	}
}
