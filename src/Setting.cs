/*
 * Keeps user settings in static properties, each backed by a field and saved to PlayerPrefs as
 * soon as it is set. Boolean flags are stored as the strings "1" and "0"; the review flag and
 * language use ints. Some setters also apply the setting at once (frame rate, screen sleep).
 * InitCoroutine either writes the defaults on first run or reloads the saved flags through the
 * same setters, so their side effects run at startup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Setting : MonoBehaviour {	
	/// <summary>
	/// Stays true until InitCoroutine loads the saved value.
	/// </summary>
	private static bool _isMusic = true;
	public static bool isMusic
	{
		get{ return _isMusic; }
		set{ 
			_isMusic	= value;
			if( value )
			{
				PlayerPrefs.SetString("music","1");
			}
			else
			{
				PlayerPrefs.SetString("music","0");
			}
		}
	}

	private static bool _isSound = true;
	public static bool isSound
	{
		get{ return _isSound; }
		set{ 
			_isSound	= value;
			if( value )
			{
				PlayerPrefs.SetString("sound","1");
			}
			else
			{
				PlayerPrefs.SetString("sound","0");
			}
		}
	}

	private static UnityEngine.SystemLanguage _languageCode = SystemLanguage.English;
	public static UnityEngine.SystemLanguage languageCode
	{
		get{ return _languageCode; }
		set
		{
			_languageCode = value;
			PlayerPrefs.SetInt( "language", (int)value );
		}
	}

	private static bool _isFirstPlay;
	public static bool isFirstPlay
	{
		get{ return Setting._isFirstPlay; }
		set{ 
			Setting._isFirstPlay	= value;
			if( value )
			{
				PlayerPrefs.SetString("firstplay","1");
			}
			else
			{
				PlayerPrefs.SetString("firstplay","0");
			}
		}
	}
	
	private static bool _isLowEnergy;
	public static bool isLowEnergy
	{
		get{ return Setting._isLowEnergy; }
		// Low-energy mode caps the frame rate at 16; turning it off restores 60.
		set{ 
			_isLowEnergy	= value;
			if( value )
			{
				PlayerPrefs.SetString("lowenergy","1");
				Application.targetFrameRate = 16;
			}
			else
			{
				PlayerPrefs.SetString("lowenergy","0");
				Application.targetFrameRate = 60;
			}
		}
	}

	private static bool _isNoSleep;
	public static bool isNoSleep
	{
		get{ return Setting._isNoSleep; }
		// When set, the screen never dims while the app runs; otherwise the device's own timeout
		// applies.
		set{ 
			_isNoSleep	= value;
			if( value )
			{
				PlayerPrefs.SetString("nosleep","1");
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			else
			{
				PlayerPrefs.SetString("nosleep","0");
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
		}
	}

	private static bool _isPush;
	public static bool isPush
	{
		get{ return Setting._isPush; }
		set{ 
			_isPush	= value;
			if( value )
			{
				PlayerPrefs.SetString("push","1");
			}
			else
			{
				PlayerPrefs.SetString("push","0");
			}
		}
	}

	public static double startTime;
	/// <summary>
	/// Has no backing field and reads PlayerPrefs every time; reading it creates the key with 0 if
	/// it is missing, and any nonzero value counts as reviewed.
	/// </summary>
	public static bool isReviewed
	{
		get
		{
			if( !PlayerPrefs.HasKey( "review" ) )
			{
				PlayerPrefs.SetInt( "review", 0 );
				return false;
			}

			if( PlayerPrefs.GetInt( "review" )==0 )
				return false;

			return true;
		}
		set
		{
			if( value )
			{
				PlayerPrefs.SetInt( "review", 1 );
			}
			else
			{
				PlayerPrefs.SetInt( "review", 0 );
			}
		}
	}

	public static bool isVersionUpdateAndFirstPlay;
	public static bool isInitialized;
	
	/// <summary>
	/// Until InitCoroutine has set isInitialized, each Setting object survives scene loads; after
	/// that, new ones destroy themselves.
	/// </summary>
	void Awake(){
		if (!isInitialized)
        {
			DontDestroyOnLoad(this.gameObject);
		}else{
			Destroy(this.gameObject);
		}
	}
	
	public static IEnumerator InitCoroutine(){

		// A missing "version" key marks a first run, so defaults are written instead of being
		// read.
		if( !PlayerPrefs.HasKey( "version" ) )
		{
			setDefaultSetting();
		}
		else
		{
			// Only the exact string "1" reads as true, so a missing or different value loads as
			// false.
			isMusic = PlayerPrefs.GetString("music") == "1";
			isSound = PlayerPrefs.GetString("sound") == "1";
			isFirstPlay = PlayerPrefs.GetString("firstplay") == "1";
			isLowEnergy = PlayerPrefs.GetString("lowenergy") == "1";
			isNoSleep = PlayerPrefs.GetString("nosleep") == "1";
			isPush = PlayerPrefs.GetString("push") == "1";
		}

		isInitialized = true;
		
		yield return null;
	}
	
	private static void setDefaultSetting()
	{
		// The version key is written first, and each setter below then saves its own default.
		PlayerPrefs.SetString("version","1.0.0");
		isMusic = true;
		isSound = true;
		isFirstPlay = true;
		isLowEnergy = false;
		isNoSleep = false;
		isPush = true;
	}
}
