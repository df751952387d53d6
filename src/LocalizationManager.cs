/*
 * The first copy to wake becomes the instance, and later copies destroy their object;
 * InitCoroutine only yields once.
 */
using System.Collections;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	public static LocalizationManager instance = null;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public IEnumerator InitCoroutine()
	{
		yield return null;
	}
}
