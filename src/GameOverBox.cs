/*
 * Game-over popup that records and saves the game-over count, shows ads and a review request at
 * set counts, and displays the final score. While enabled it also follows purchase events, so the
 * no-ads button is hidden once that purchase is owned.
 */
using UnityEngine;
using UnityEngine.UI;
using Brilalia;

public class GameOverBox : MonoBehaviour
{
	public Animator ani;

	public Text scoreText;

	public GameObject NoAdsButton;

	public AudioClip GameOverSound;

	public void OnGameOverBox()
	{
		SoundManager.instance.PlaySingle(GameOverSound, 1f, 1f);

		DataManager.instance.archivementData.gameoverCounter++;

		DataManager.instance.saveLocalFixed();

		if(!PurchaserManager.instance.isNoAds)
		{
			// Ads follow a cycle of four game-overs. A count of 6 gives 2 and shows the Unity
			// interstitial, and a count of 8 gives 0 and shows the AdMob interstitial.
			int gameoveCounter = DataManager.instance.archivementData.gameoverCounter % 4;
			if(gameoveCounter == 2) {
				AdManager.instance.ShowUnityInterStitial();
			} else if(gameoveCounter == 0) {
				AdManager.instance.ShowAdmobInterStitial();
			}
		}

		// A review is requested on exactly the ninth game-over, and only if the player has not
		// already reviewed.
		if(DataManager.instance.archivementData.gameoverCounter == 9 && !Setting.isReviewed) {
			UiManager.instance.OnReviewRequest();
		}

		ani.Rebind();

		// A score equal to the stored best is shown in cyan.
		if(DataManager.instance.bestScore == BoardManager.instance.score) {
			scoreText.color = new Color32(0, 255, 255, 255);
		} else {
			scoreText.color = Color.white;
		}
		scoreText.text = BoardManager.instance.score.ToString();

		gameObject.SetActive(true);
		ani.Play("gameover_start");
	}

	public void btnRestart()
	{
		SoundManager.instance.PlayClick();
		gameObject.SetActive( false );
		GameManager.instance.OnRestart();
	}

	public void btnNoAds () {
		SoundManager.instance.PlayClick ();
		PurchaserManager.instance.BuyNonConsumable(RTProduct.NonConsumableList[0]);
	}

	void OnEnable()
	{
		PurchaserManager.instance.BuyProductEvent += BuyPurchase;
		PurchaserManager.instance.PurchaseChangeEvent += CheckPurchase;
	}

	void OnDisable()
	{
		PurchaserManager.instance.BuyProductEvent -= BuyPurchase;
		PurchaserManager.instance.PurchaseChangeEvent -= CheckPurchase;
	}

	//구매에 관련된 callback
	//buy product callback
	void BuyPurchase(string id, bool success) 
	{
		CheckPurchase();
	}

	void CheckPurchase()
	{
		if(PurchaserManager.instance.isNoAds)
		{
			NoAdsButton.SetActive(false);
		}
		else
		{
			NoAdsButton.SetActive(true);
		}
	}

}
