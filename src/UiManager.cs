/*
 * Singleton UI hub that opens the popups, routes the menu buttons and handles the Escape key.
 * Popups receive uiStack when opened, and Escape closes the topmost popup on that stack. With no
 * popup open, Escape acts by game mode: on the title it opens the exit box, in game it pauses, and
 * after game over it returns to the title. uiStackLock makes Escape do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour {
	
	public static UiManager instance;
	public GameObject titleMenu;
	public GameOverBox gameOverBox;
	public TipBox tipBox;

    [Space]
    public Stack<UnityEngine.Object> uiStack = new Stack<UnityEngine.Object>(10);
    public bool uiStackLock;

	public ExitBox exitBox;
	public ReviewBox reviewBox;
	public PauseBox pauseBox;
    public SettingBox settingBox;
	public HouseAd houseAd;

	void Awake(){

		if (instance == null)
		{
			instance = this;
			// Only the first instance registers itself and shows the title menu.
			OnTitle ();
		}
	}

	public IEnumerator InitCoroutine(){
		
		// Waits until the end of the current frame and then one more frame before finishing.
		yield return new WaitForEndOfFrame();
		
		yield return null;
	}
	
	public void OnTitle(){
		titleMenu.SetActive (true);
	}
	
	public void OnGameOver(){
		gameOverBox.OnGameOverBox ();
	}

	public void btnLeaderBoard()
	{
		SoundManager.instance.PlayClick ();
		RTGameCenter.instance.ShowLeaderboard ();
	}

	public void btnShare()
	{
		SoundManager.instance.PlayClick ();
		// The share coroutine runs on this object and starts the capture coroutine on
		// RTShareManager, which it waits for before sharing.
		StartCoroutine(RTShareManager.instance.CaptureTargetScreenAndShare ());
	}

	public void btnTip()
	{
		SoundManager.instance.PlayClick ();
		tipBox.OpenTipBox ();
	}

	public void btnAppReview()
	{
		SoundManager.instance.PlayClick ();
		Application.OpenURL ("market://details?id=com.brilalia.ninemaker");
	}
	
	void Update(){
		
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            if( uiStackLock )
            {
                return;
            }

            if( uiStack.Count <= 0 )
            {
                switch( GameManager.instance.gameMode )
                {
                case Brilalia.GameMode.kTitle:
                    
					this.btnExitBox();

                    break;
                case Brilalia.GameMode.kInGame:
					btnPauseBox();
                    break;
                case Brilalia.GameMode.kGameOver:
					// After game over, Escape hides the result box before returning to the title.
					gameOverBox.gameObject.SetActive(false);
					GameManager.instance.OnTitle();
                    break;
                }
            }
            else
            {
                Brilalia.RTPopup popup = (Brilalia.RTPopup)uiStack.Peek();
                popup.ClosePopup();
            }
        }
	}

	public void btnExitBox()
	{
		SoundManager.instance.PlayClick ();
		this.exitBox.OpenPopup( uiStack );
		this.exitBox.OpenExitBox ();
	}

    public void btnPauseBox()
	{
		SoundManager.instance.PlayClick ();
		this.pauseBox.OpenPopup( uiStack );
		this.pauseBox.OpenPauseBox ();
	}

    public void btnSettingBox()
	{
        // Unlike the other popup buttons, this one plays no click.
        this.settingBox.OpenPopup( uiStack );
        this.settingBox.OpenSettingBox ();
	}

    public void OnReviewRequest()
    {
		this.reviewBox.OpenPopup ( uiStack );
		this.reviewBox.OpenReviewBox ();
    }

	public void OnHouseAd()
	{
		this.houseAd.OpenPopup ( uiStack );
		this.houseAd.OpenHouseAd ();
	}
}
