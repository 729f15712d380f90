/*
 * Holds the sound volume, music volume and performance level, loaded from PlayerPrefs and saved
 * back on every change. Start registers the static instance, sets defaults, then overlays stored
 * values, so GetInstance returns null until Start has run. Each setter calls FlushDatas, which
 * writes all three values.
 */
using UnityEngine;

public class Options : MonoBehaviour {

	const string OPTION_SOUND_VOLUME = "opt_snd_vol";
	const string OPTION_BGM_VOLUME = "opt_bgm_vol";
	const string OPTION_PERFORMANCE_LEVEL = "opt_performance_level";

	static Options instance;

	/// <summary>
	/// Init, RefreshDatas and SetPerformanceLevel keep this equal to performanceLevel for static
	/// readers.
	/// </summary>
	public static int staticPerformanceLevel;

	private float sndVol;
	private float bgmVol;
	private int performanceLevel;

	public static Options GetInstance () {
		return instance;
	}

	// Use this for initialization
	void Start () {
		instance = this;
		Init();
		RefreshDatas();
	}

	void Init () {
		sndVol = 1;
		bgmVol = 1;
		performanceLevel = 3;

		staticPerformanceLevel = 3;
	}

	public void RefreshDatas () {
		// Keys missing from PlayerPrefs leave the Init defaults in place.
		if ( PlayerPrefs.HasKey(OPTION_SOUND_VOLUME) ) {
			sndVol = PlayerPrefs.GetFloat(OPTION_SOUND_VOLUME);
		}
		if ( PlayerPrefs.HasKey(OPTION_BGM_VOLUME) ) {
			bgmVol = PlayerPrefs.GetFloat(OPTION_BGM_VOLUME);
		}
		if ( PlayerPrefs.HasKey(OPTION_PERFORMANCE_LEVEL) ) {
			performanceLevel = PlayerPrefs.GetInt(OPTION_PERFORMANCE_LEVEL);
			staticPerformanceLevel = performanceLevel;
		}
	}

	public void FlushDatas () {
		PlayerPrefs.SetFloat(OPTION_SOUND_VOLUME , sndVol );
		PlayerPrefs.SetFloat(OPTION_BGM_VOLUME , bgmVol );
		PlayerPrefs.SetInt(OPTION_PERFORMANCE_LEVEL , performanceLevel );
	}

	public void SetSoundVol ( float vol_p ) {
		sndVol = vol_p;
		FlushDatas();
	}

	public void SetBGMVol ( float vol_p ) {
		bool isStartBGM = false;
		// Playback changes only when the volume crosses zero: unmuting starts the last track and
		// muting stops it.
		if ( bgmVol == 0 && vol_p > 0 ) {
			isStartBGM = true;
		}else if(bgmVol > 0 && vol_p == 0 && SoundObject.lastBGM != null) {
			SoundObject.lastBGM.Stop();
		}
		bgmVol = vol_p;
		FlushDatas();
		if(isStartBGM && SoundObject.lastBGM != null) {
			SoundObject.lastBGM.PlayBGM();
		}
	}
	
	public float GetSoundVol () {
		return sndVol;
	}

	public float GetBGMVol () {
		return bgmVol;
	}

	/// <summary>
	/// Switches between silent and full volume; returns true when sound is now on.
	/// </summary>
	public bool SetFlipMuteSound () {
		if ( sndVol > 0 ) {
			SetSoundVol( 0f );
			return ( false );
		} else {
			SetSoundVol( 1f );
			return ( true );
		}
	}

	public bool SetFlipMuteBGM () {
		if ( bgmVol > 0 ) {
			SetBGMVol( 0 );
			return ( false );
		} else {
			SetBGMVol( 1f );
			return ( true );
		}
	}

	public int GetPerformanceLevel () {
		return performanceLevel;
	}

	public void SetPerformanceLevel ( int level_p ) {
		performanceLevel = level_p;
		staticPerformanceLevel = level_p;
		FlushDatas();
	}
}
