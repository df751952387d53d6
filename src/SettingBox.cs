/*
 * Settings popup that toggles sound and music in Setting, swaps the button sprites to match, and
 * passes restore-purchase and leaderboard requests to their managers. Opening it only activates
 * the object, and OnEnable then refreshes the sprites from the current settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingBox : Brilalia.RTPopup
{
	public Button SoundButton;
	public Sprite SoundOnSprite;
	public Sprite SoundOffSprite;

	public Button MusicButton;
	public Sprite MusicOnSprite;
	public Sprite MusicOffSprite;

    public Button RestoreButton;

	public void OpenSettingBox()
	{
		this.gameObject.SetActive (true);
	}

	void OnEnable()
	{
        // The restore button is hidden every time the popup opens.
        RestoreButton.gameObject.SetActive(false);

		UpdateSoundMusicButton ();
	}

	public void btnCloseSettingBox()
	{
		SoundManager.instance.PlayClick ();
		this.ClosePopup ();
	}

	public void btnSound()
	{
		// The flag flips before PlayClick, and PlayClick checks isSound, so turning sound on plays
		// a click and turning it off stays silent.
		Setting.isSound = !Setting.isSound;
		SoundManager.instance.PlayClick ();
		UpdateSoundMusicButton ();
	}

	public void btnMusic()
	{
		Setting.isMusic = !Setting.isMusic;
		SoundManager.instance.PlayClick ();
		UpdateSoundMusicButton ();

		// The music toggle also acts on playback: it stops the BGM when turned off and restarts
		// track 0 when turned on.
		if (!Setting.isMusic)
			SoundManager.instance.StopBgm ();
		else
			SoundManager.instance.PlayBgm (0);
	}

	public void btnRestorePurchase()
	{
		SoundManager.instance.PlayClick ();
		PurchaserManager.instance.RestorePurchases ();
	}

	public void btnLeaderBoard()
	{
		SoundManager.instance.PlayClick ();
		RTGameCenter.instance.ShowLeaderboard ();
	}

	private void UpdateSoundMusicButton()
	{
		if (Setting.isSound)
		{
			SoundButton.image.sprite = SoundOnSprite;
		}
		else
		{
			SoundButton.image.sprite = SoundOffSprite;
		}

		if (Setting.isMusic)
		{
			MusicButton.image.sprite = MusicOnSprite;
		}
		else
		{
			MusicButton.image.sprite = MusicOffSprite;
		}
	}
}
