// Stand-in for the ad networks (not the real ad manager): no network here, so it prints which ad
// would show, and a reward video is always watched to the end.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
	public static AdManager instance = null;

	public string rewardVideoZoneId = "rewardedVideo";

	void Awake()
	{
		if (instance == null) instance = this;
	}

	public IEnumerator InitCoroutine()
	{
		yield return null;
	}

	public void ShowUnityInterStitial() => Console.WriteLine("ads: unity interstitial shown");

	public void ShowAdmobInterStitial() => Console.WriteLine("ads: admob interstitial shown");

	public void ShowAdmobRewardVideo(ShowOptions options)
	{
		Console.WriteLine("ads: admob reward video watched to the end");
		options.resultCallback?.Invoke(ShowResult.Finished);
	}

	// Nothing to reload: the stand-in always has an ad ready.
	public void CheckAd() { }
}
