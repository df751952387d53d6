// The game's scene, built in code as the scene file would hold it: every object the scripts use,
// their public fields wired as the inspector would, art as blank placeholders. It is built
// inactive; Load activates and loads it. Press runs a command as a touch would; Screen prints what
// the UI shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Load activates every object, so Press and Screen belong after it; before Load no button is
/// active in the hierarchy, and every Press answers that the button is not on screen.
/// </summary>
public class GameScene
{
	/// <summary>
	/// This is the parent of every object built here; because it starts inactive, no behaviour
	/// below it is live until Load activates it.
	/// </summary>
	public readonly GameObject root = new GameObject("Scene");
	/// <summary>
	/// This holds each button with its command name, in the order made, which is also scene order;
	/// names such as close, restart and leaderboard appear more than once.
	/// </summary>
	private readonly List<(string name, Button button)> buttons = new List<(string, Button)>();

	public readonly BoardManager board;
	public readonly QuestManager quest;
	public readonly ItemSet items;
	public readonly SoundManager sound;
	public readonly UiManager ui;
	public readonly RTShareManager share;
	private readonly GameObject titleMenu;
	private readonly GameOverBox gameOverBox;
	private readonly TipBox tipBox;
	private readonly PauseBox pauseBox;
	private readonly SettingBox settingBox;
	private readonly ExitBox exitBox;
	private readonly ReviewBox reviewBox;
	private readonly HouseAd houseAd;

	/// <summary>
	/// Activating the root walks the hierarchy in scene order, so every behaviour gets Awake then
	/// OnEnable; LoadScene then raises sceneLoaded for any script that subscribed, and RunUntilIdle
	/// plays frames until no coroutine, key or animation event is pending, at most 600 frames.
	/// </summary>
	public GameScene Load()
	{
		root.SetActive(true);
		SceneManager.LoadScene("Game");
		Engine.RunUntilIdle();
		return this;
	}

	public GameScene()
	{
		// Play looks these up when it is called, so they must be registered before any animator
		// plays; when a Card_end clip ends after 0.25 s of game time, FinishEndAnimation is sent
		// to the behaviours on that animator's object.
		Animator.events["Card_end"] = "FinishEndAnimation";
		Animator.events["titleclosing"] = "FinishAnimation";
		// AddComponent refreshes liveness at once, so with an active root each script would get
		// Awake before its fields below are wired.
		root.SetActive(false);
		Transform top = root.transform;

		// GameManager is made first, so on Load it wakes before every other behaviour; its four
		// values are already set by then.
		GameManager game = Add<GameManager>("GameManager", top);
		game.settingMin = 1;
		game.settingMax = 5;
		game.targetNum = 9;
		game.cutDifficulty = 25;
		// These managers wake in this order on Load, ahead of the canvas scripts made later.
		Add<Setting>("Setting", top);
		Add<LocalizationManager>("LocalizationManager", top);
		Add<DataManager>("DataManager", top);
		Add<PurchaserManager>("PurchaserManager", top);
		Add<AdManager>("AdManager", top);
		Add<RTGameCenter>("RTGameCenter", top);

		sound = Add<SoundManager>("SoundManager", top);
		// The music source sits on the SoundManager object itself; the four efx sources below are
		// only children of EfxSources and go into no field.
		sound.bgmSource = sound.gameObject.AddComponent<AudioSource>();
		Transform efx = Make("EfxSources", sound.transform).transform;
		for (int i = 0; i < 4; i++) Add<AudioSource>("efx" + i, efx);
		sound.safeEfxSource = Add<AudioSource>("safe", sound.transform);
		sound.safeEfxSource2 = Add<AudioSource>("safe2", sound.transform);
		sound.clickSound = Add<AudioSource>("click", sound.transform);
		sound.clickSound.clip = new AudioClip("click");
		sound.bgm = new[] { new AudioClip("bgm") };

		Transform canvas = Make("Canvas", top).transform;
		share = Add<RTShareManager>("RTShareManager", top);
		share.gameCamera = Add<Camera>("GameCamera", top);
		share.uiCamera = Add<Camera>("UICamera", top);
		// The canvas was made with Make, so its transform is a RectTransform and this cast holds.
		share.sizeCanvas = (RectTransform)canvas;
		share.uitextureRawImage = Add<RawImage>("Capture", canvas);

		board = Add<BoardManager>("Board", canvas);
		board.backSheet = board.gameObject.AddComponent<Image>();
		board.scoreText = Add<Text>("Score", canvas);
		board.popSound = new AudioClip("pop");
		Transform aniGroup = Make("AniGroup", canvas).transform;
		// These are the nine board cards, with buttons named 0 to 8 in index order; Screen prints
		// them as rows of three, so button 4 is the middle cell.
		board.Cards = new Card[9];
		for (int i = 0; i < 9; i++) {
			Card card = board.Cards[i] = NewCard<Card>("Card" + i, board.transform, aniGroup);
			card.button = AddButton(i.ToString(), card.transform, card.btnPlaceCard);
		}
		// The next card hangs under the canvas, not the board, so it is not among Cards.
		board.NextNumberCard = NewCard<Card>("NextCard", canvas, aniGroup);
		board.NextNumberCard.IsNextCardSet = true;
		// Animation events go to the behaviours on the animator's own object, so the controller is
		// put next to the CardAnimation animator.
		board.NextNumberCard.ani.gameObject.AddComponent<NextCardAnimatorController>().nextCard = board.NextNumberCard;

		items = board.itemSet = Add<ItemSet>("Items", canvas);
		items.PlusButton = AddButton("plus", items.transform, items.btnPlus);
		items.MinusButton = AddButton("minus", items.transform, items.btnMinus);
		items.SwapButton = AddButton("swap", items.transform, items.btnSwap);
		items.BombButton = AddButton("bomb", items.transform, items.btnBomb);
		// All four start not interactable: pressing one answers that it is not on screen, and
		// Screen lists only interactable ones as held.
		foreach (Button item in new[] { items.PlusButton, items.MinusButton, items.SwapButton, items.BombButton }) item.interactable = false;
		items.popSound = new AudioClip("item pop");
		items.useItemSound = new AudioClip("use item");

		quest = board.questManager = Add<QuestManager>("Quest", canvas);
		quest.gauge = quest.gameObject.AddComponent<Image>();
		quest.questClearSound = new AudioClip("quest clear");
		// QuestActive starts inactive, so the quest cards and the ad button are out of reach and
		// Screen shows no quest until it is turned on.
		quest.ActiveObject = Make("QuestActive", quest.transform, false);
		quest.DisableObject = Make("QuestDisabled", quest.transform);
		quest.cards = new Card[3];
		for (int i = 0; i < 3; i++) quest.cards[i] = NewCard<Card>("QuestCard" + i, quest.ActiveObject.transform, aniGroup);
		AddButton("ad", quest.ActiveObject.transform, quest.btnAdView);

		EffectManager effects = Add<EffectManager>("EffectManager", canvas);
		// There is one effect card per board card and per quest card, in the same order, each
		// named after its target, e.g. EffectCard3 for Card3.
		effects.effectCards = board.Cards.Select(card => NewEffectCard(card, effects.transform, aniGroup)).ToArray();
		effects.questEffectCards = quest.cards.Select(card => NewEffectCard(card, effects.transform, aniGroup)).ToArray();

		ui = Add<UiManager>("UiManager", canvas);
		AddButton("pause", canvas, () => ui.btnPauseBox());
		AddButton("settings", canvas, () => ui.btnSettingBox());
		AddButton("tip", canvas, () => ui.btnTip());
		AddButton("share", canvas, () => ui.btnShare());
		AddButton("leaderboard", canvas, () => ui.btnLeaderBoard());
		AddButton("review", canvas, () => ui.btnAppReview());

		// The title is active from the start, so the first Screen shows the title panel.
		TitleScreen title = Add<TitleScreen>("Title", canvas);
		titleMenu = ui.titleMenu = title.gameObject;
		title.ani = Add<Animator>("TitleAnimation", title.transform);
		// The controller is placed on the TitleAnimation object so it receives FinishAnimation
		// when titleclosing ends.
		title.ani.gameObject.AddComponent<TitleScreenAnimationController>().titleScreen = title;
		AddButton("start", title.transform, title.btnStartGame);

		// Popups are made inactive, so a box's Awake runs only when it is first shown.
		gameOverBox = ui.gameOverBox = Popup<GameOverBox>("GameOverBox", canvas);
		gameOverBox.ani = gameOverBox.gameObject.AddComponent<Animator>();
		gameOverBox.scoreText = Add<Text>("GameOverScore", gameOverBox.transform);
		gameOverBox.GameOverSound = new AudioClip("game over");
		AddButton("restart", gameOverBox.transform, gameOverBox.btnRestart);
		gameOverBox.NoAdsButton = AddButton("noads", gameOverBox.transform, gameOverBox.btnNoAds).gameObject;

		tipBox = ui.tipBox = Popup<TipBox>("TipBox", canvas);
		// Pages Page1 to Page3 are all active when made.
		tipBox.pages = Enumerable.Range(1, 3).Select(i => Make("Page" + i, tipBox.transform)).ToArray();
		AddButton("next", tipBox.transform, tipBox.btnNext);

		pauseBox = ui.pauseBox = Popup<PauseBox>("PauseBox", canvas);
		AddButton("resume", pauseBox.transform, pauseBox.btnResume);
		AddButton("close", pauseBox.transform, pauseBox.btnClosePauseBox);
		AddButton("giveup", pauseBox.transform, pauseBox.btnOnGameOver);
		AddButton("restart", pauseBox.transform, pauseBox.btnRestart);

		settingBox = ui.settingBox = Popup<SettingBox>("SettingBox", canvas);
		settingBox.SoundButton = AddButton("sound", settingBox.transform, settingBox.btnSound);
		settingBox.MusicButton = AddButton("music", settingBox.transform, settingBox.btnMusic);
		settingBox.RestoreButton = AddButton("restore", settingBox.transform, settingBox.btnRestorePurchase);
		// This leaderboard button comes after the canvas one in scene order, so while the settings
		// box is shown, Press picks it.
		AddButton("leaderboard", settingBox.transform, settingBox.btnLeaderBoard);
		AddButton("close", settingBox.transform, settingBox.btnCloseSettingBox);
		settingBox.SoundOnSprite = new Sprite("sound on");
		settingBox.SoundOffSprite = new Sprite("sound off");
		settingBox.MusicOnSprite = new Sprite("music on");
		settingBox.MusicOffSprite = new Sprite("music off");

		exitBox = ui.exitBox = Popup<ExitBox>("ExitBox", canvas);
		AddButton("exit", exitBox.transform, exitBox.btnExit);
		AddButton("close", exitBox.transform, exitBox.btnCloseExitBox);

		reviewBox = ui.reviewBox = Popup<ReviewBox>("ReviewBox", canvas);
		AddButton("rate", reviewBox.transform, reviewBox.btnReviewStart);
		AddButton("close", reviewBox.transform, reviewBox.btnCloseReviewBox);

		houseAd = ui.houseAd = Popup<HouseAd>("HouseAd", canvas);
		AddButton("close", houseAd.transform, houseAd.ClosePopup);
	}

	/// <summary>
	/// Parenting comes before SetActive, and SetParent refreshes liveness; under the inactive root,
	/// neither step wakes anything.
	/// </summary>
	private static GameObject Make(string name, Transform parent, bool active = true)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.SetParent(parent);
		gameObject.SetActive(active);
		return gameObject;
	}

	private static T Add<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

	private static T Popup<T>(string name, Transform parent) where T : Component, new() => Make(name, parent, false).AddComponent<T>();

	/// <summary>
	/// Every button gets an Image because Screen reads image.sprite for the settings buttons;
	/// registering here fixes the order Press uses to find the button on top.
	/// </summary>
	private Button AddButton(string command, Transform parent, UnityAction onClick)
	{
		Button button = Add<Button>(command, parent);
		button.image = button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(onClick);
		buttons.Add((command, button));
		return button;
	}

	/// <summary>
	/// The layout is the card, then a CardAnimation child, then the Number text under that
	/// animator; Screen reads NumberText for every cell.
	/// </summary>
	private static T NewCard<T>(string name, Transform parent, Transform aniGroup) where T : Card, new()
	{
		T card = Add<T>(name, parent);
		card.backColor = card.gameObject.AddComponent<Image>();
		card.ani = Add<Animator>("CardAnimation", card.transform);
		card.NumberText = Add<Text>("Number", card.ani.transform);
		card.aniGroupTransform = aniGroup;
		return card;
	}

	private static EffectCard NewEffectCard(Card target, Transform parent, Transform aniGroup)
	{
		EffectCard effect = NewCard<EffectCard>("Effect" + target.name, parent, aniGroup);
		effect.targetCard = target;
		return effect;
	}

	/// <summary>
	/// Names are distinct and in order of first appearance, so a repeated name like close shows
	/// once; esc has no button and is added by hand.
	/// </summary>
	public string Commands => "commands: " + string.Join(" ", buttons.Select(b => b.name).Distinct()) + " esc";

	/// <summary>
	/// Runs one command as a user would, then the frames until idle. Returns what it has to say,
	/// or null when the command was carried out.
	/// </summary>
	public string Press(string command)
	{
		string said = null;
		// Of the buttons with that name, the one drawn on top (last in scene order) takes the touch.
		Button onTop = buttons.Where(b => b.name == command && b.button.gameObject.activeInHierarchy && b.button.interactable)
			.Select(b => b.button).LastOrDefault();
		// Escape is checked before any button, so it works in any state; the key is queued, and
		// GetKeyDown sees it during the next frame, which RunUntilIdle runs.
		if (command == "esc") {
			Engine.PressKey(KeyCode.Escape);
		} else if (onTop != null) {
			onTop.Click();
		} else if (buttons.Any(b => b.name == command)) {
			said = "'" + command + "' is not on screen";
		} else {
			said = "unknown command '" + command + "'; " + Commands;
		}
		// Frames run even when the command failed, so pending animations and coroutines still
		// advance.
		Engine.RunUntilIdle();
		return said;
	}

	public string Screen()
	{
		List<string> panels = new List<string>();
		if (titleMenu.activeInHierarchy) panels.Add("title");
		// FindIndex gives -1 when no page is active, which prints as tip page 0.
		if (tipBox.gameObject.activeInHierarchy) panels.Add("tip page " + (Array.FindIndex(tipBox.pages, page => page.activeSelf) + 1));
		if (gameOverBox.gameObject.activeInHierarchy) panels.Add("game over (score " + gameOverBox.scoreText.text + ")");
		if (pauseBox.gameObject.activeInHierarchy) panels.Add("pause");
		if (settingBox.gameObject.activeInHierarchy) {
			// A button with no sprite prints an empty name.
			panels.Add("settings (" + settingBox.SoundButton.image.sprite?.name + ", " + settingBox.MusicButton.image.sprite?.name + ")");
		}
		if (exitBox.gameObject.activeInHierarchy) panels.Add("exit");
		if (reviewBox.gameObject.activeInHierarchy) panels.Add("review");
		if (houseAd.gameObject.activeInHierarchy) panels.Add("house ad");

		StringBuilder screen = new StringBuilder();
		// Several panels shown at once are joined with bars; none shown means the board itself.
		screen.AppendLine("== " + (panels.Count > 0 ? string.Join(" | ", panels) : "board"));
		screen.AppendLine("mode " + GameManager.instance.gameMode + "  score " + board.scoreText.text + "  best " + DataManager.instance.bestScore
			+ "  next " + board.NextNumberCard.NumberText.text);
		for (int row = 0; row < 9; row += 3) {
			// Rows start at cards 0, 3 and 6; a card with empty text prints as a dot.
			screen.AppendLine("   " + string.Join(" ", board.Cards.Skip(row).Take(3).Select(card => card.NumberText.text == "" ? "." : card.NumberText.text)));
		}
		// The gauge fill is read as tenths, so a fill of 0.7 prints 7 turns left.
		screen.AppendLine(quest.ActiveObject.activeInHierarchy
			? "quest " + quest.cards[0].NumberText.text + ", " + Math.Round(quest.gauge.fillAmount * 10) + " turns left"
			: "no quest");
		// A component takes its object's name, which is the command name, so held items print as
		// plus, minus, swap or bomb.
		string[] held = new[] { items.PlusButton, items.MinusButton, items.SwapButton, items.BombButton }.Where(item => item.interactable).Select(item => item.name).ToArray();
		screen.Append("items " + (held.Length > 0 ? string.Join(" ", held) : "none") + (board.IsBombItemMode ? "  BOMB: pick a card" : ""));
		return screen.ToString();
	}
}
