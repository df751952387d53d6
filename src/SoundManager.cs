/*
 * Persistent audio singleton that plays background music and sound effects. Effects use a
 * round-robin pool, and two more sources serve overlapping "safe" clips. Every play method checks
 * the music or sound flag kept in Setting and returns silently when it is off. InitCoroutine must
 * run before PlaySingle, because the pool count stays 0 until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public AudioSource bgmSource;
	public AudioSource[] efxSources;
	int efxCnt;
	int playIndex;
	
	public AudioSource safeEfxSource;
	public AudioSource safeEfxSource2;
	public AudioSource clickSound;

	[Space]
	public AudioClip[] bgm;
	int bgmIndex;
	
	public static SoundManager instance = null;

	public static bool isMusic
	{
		get { return Setting.isMusic; }
		set{ Setting.isMusic = value; }
	}

	public static bool isSound
	{
		get { return Setting.isSound; }
		set{ Setting.isSound = value; }
	}

	void Awake(){
		
		if(instance == null)
        {
            instance = this;
		}
		else if(instance != this)
        {
            Destroy(gameObject);
			return;
		}
		
		// Only the surviving singleton reaches this line, because duplicates return after
		// destroying themselves.
		DontDestroyOnLoad(gameObject);
	}

	public IEnumerator InitCoroutine(){

		// Replaces the inspector array with every AudioSource on the child named "EfxSources" and
		// its descendants.
		efxSources = this.gameObject.transform.Find ("EfxSources").gameObject.GetComponentsInChildren<AudioSource> ();
		
		efxCnt = efxSources.Length;
		playIndex = 0;
		
		yield return null;
	}

	// play

	public void PlayBgm(){

		if (!isMusic)
			return;

		// Resumes the last track played, or index 0 if none has been chosen.
		PlayBgm (bgmIndex);
	}
	
	public void PlayBgm( int index ){

		if (!isMusic)
		{
			return;
		}

		bgmIndex = index;
		
		// index must lie within the bgm array; it is stored before use, so a later PlayBgm()
		// repeats it.
		bgmSource.clip = bgm[bgmIndex];
		bgmSource.Play();
	}
	
	public void StopBgm(){
		bgmSource.Stop();
	}

	public void PlaySingle( AudioClip clip ,float pitch = 1f , float volume = 1f ){

		if (!isSound)
			return;
			
		efxSources[playIndex].clip = clip;
		efxSources[playIndex].pitch = pitch;
		efxSources[playIndex].volume = volume;
		efxSources[playIndex].Play();
		// With 4 sources, index 3 wraps to 0, so a fifth overlapping effect replaces the oldest
		// one.
		playIndex = (playIndex+1) % efxCnt;
	}

	public void playSingleSafe( AudioClip clip ){
		
		if (!isSound)
			return;
		
		// The second source is used whenever the first is busy, replacing whatever it was playing.
		if(!safeEfxSource.isPlaying)
		{
			safeEfxSource.clip = clip;
			safeEfxSource.Play();
		}else{
			safeEfxSource2.clip = clip;
			safeEfxSource2.Play();
		}
	}
	
	public void PlayClick(){
		if (!isSound)
			return;
		
		clickSound.Play ();
	}
}
