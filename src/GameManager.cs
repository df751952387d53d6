/*
 * A persistent singleton that tracks the game mode; each assignment to gameMode triggers that
 * mode's work on the UI, board and sound managers. After every scene load it initialises the other
 * managers in a fixed sequence and then enters the title mode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	public static GameManager instance = null;

	public int settingMin;
	public int settingMax;
	public int targetNum;
	public int cutDifficulty;

	private Brilalia.GameMode _gameMode;
	public Brilalia.GameMode gameMode
	{
		get { return _gameMode; }
		private set 
		{ 
			_gameMode = value;
			switch(_gameMode)
			{
			case Brilalia.GameMode.kResourceLoad:
				break;

			case Brilalia.GameMode.kTitle:
				UiManager.instance.OnTitle();
				if(Setting.isMusic) { SoundManager.instance.PlayBgm(0); }
				break;

			case Brilalia.GameMode.kReset:
				BoardManager.instance.Reset(settingMin, settingMax);
				BoardManager.instance.GetNextNumber(false);
				// kReset ends by switching straight to kInGame, so the in-game branch runs inside
				// this assignment.
				gameMode = Brilalia.GameMode.kInGame;
				break;

			case Brilalia.GameMode.kInGame:
				if(Setting.isFirstPlay) 
				{
					// Clearing the flag first means the tip opens only on the first kInGame entry,
					// even though OnStartGame enters that mode twice.
					Setting.isFirstPlay = false;
					UiManager.instance.btnTip();
				}
				break;

			case Brilalia.GameMode.kGameOver:
				UiManager.instance.OnGameOver();
				break;

			default:
				break;
			}
		}
	}

	void Awake()
	{
		if(instance == null) {
			instance = this;
			gameMode = Brilalia.GameMode.kResourceLoad;
			// Ticks are reduced modulo int.MaxValue so that the cast to int stays non-negative.
			Brilalia.RTRandom.InitSeed((int)(System.DateTime.Now.Ticks%int.MaxValue));
		} else {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += OnLoadScene;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLoadScene;
	}

	void OnLoadScene(Scene scene, LoadSceneMode loadSceneMode)
	{
		StartCoroutine("InitCoroutine");
	}

	IEnumerator InitCoroutine()
	{
		// Setting is initialised before DataManager, which reads Setting.isFirstPlay to choose
		// between writing defaults and loading.
		yield return StartCoroutine(Setting.InitCoroutine());
		yield return StartCoroutine(LocalizationManager.instance.InitCoroutine());
		yield return StartCoroutine(DataManager.instance.InitCoroutine());
		yield return StartCoroutine(PurchaserManager.instance.InitCoroutine());
		yield return StartCoroutine(AdManager.instance.InitCoroutine ());
		yield return StartCoroutine(SoundManager.instance.InitCoroutine());
		yield return StartCoroutine(UiManager.instance.InitCoroutine());
		UiManager.instance.OnHouseAd();

		OnTitle();
	}

	public void OnTitle()
	{
		gameMode = Brilalia.GameMode.kTitle;
	}

	public void OnStartGame()
	{
		gameMode = Brilalia.GameMode.kReset;
		gameMode = Brilalia.GameMode.kInGame;
	}

	public void OnGameOver()
	{
		gameMode = Brilalia.GameMode.kGameOver;
	}

	public void OnRestart()
	{
		BoardManager.instance.ClearFieldAndRestart();
	}
}
