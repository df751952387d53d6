// Stand-in for billing (not the real store): nothing is ever paid. A purchase answers unpaid and a
// restore finds nothing; isNoAds stays false unless a test's own call sets it.
using System;
using System.Collections;
using UnityEngine;

public class PurchaserManager : MonoBehaviour
{
	public static PurchaserManager instance = null;

	public bool isNoAds = false;

	public event Action<string, bool> BuyProductEvent;
	public event Action PurchaseChangeEvent;

	void Awake()
	{
		if (instance == null) instance = this;
	}

	public IEnumerator InitCoroutine()
	{
		yield return null;
	}

	public void BuyNonConsumable(string productId)
	{
		Console.WriteLine("billing: " + productId + " not paid");
		BuyProductEvent?.Invoke(productId, false);
	}

	public void RestorePurchases()
	{
		Console.WriteLine("billing: no purchases to restore");
		PurchaseChangeEvent?.Invoke();
	}
}
