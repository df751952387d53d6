/*
 * Plays the game end to end, one user task per test, by pressing named buttons on the scene that
 * Run builds and checking the text that Screen renders, the saved PlayerPrefs keys and what the
 * platform stubs print. Screen starts with "== " and the open layers joined by " | ", then lists
 * the mode, score, the 3x3 board, the quest and the items. Run.Start begins from an empty data
 * folder unless sameFolder is set, so only the tests that pass it see an earlier run's saves.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, through the start's scene, pressing buttons as a user would.
public class JobTests
{
	[Fact]
	public void StartSetsUpAndShowsTheHouseAdOverTheTitle()
	{
		GameScene scene = Run.Start();

		// On a first start the house ad popup is drawn over the title.
		Assert.StartsWith("== title | house ad", scene.Screen());
		Assert.Equal("1.0.0", PlayerPrefs.GetString("version"));
		Assert.Equal("1", PlayerPrefs.GetString("firstplay"));
		Assert.True(PlayerPrefs.HasKey("u") && PlayerPrefs.HasKey("a") && PlayerPrefs.HasKey("p"));
		Assert.True(scene.sound.bgmSource.isPlaying);
		Assert.Equal("bgm", scene.sound.bgmSource.clip.name);
	}

	[Fact]
	public void StartingAGameClearsTheBoardAndOpensTheTipsOnce()
	{
		GameScene scene = Run.Start();
		scene.Press("start");

		string screen = scene.Screen();
		Assert.StartsWith("== tip page 1 | house ad\nmode kInGame  score 0", screen);
		// The three rows of dots show an empty board, and a new quest always has ten turns.
		Assert.Matches("next [1-6]\n   . . .\n   . . .\n   . . .\nquest [1-6], 10 turns left\nitems none$", screen);
		scene.Press("next");
		Assert.StartsWith("== tip page 2", scene.Screen());
		scene.Press("next");
		scene.Press("next");
		// The tips have three pages, so the third next closes them and leaves only the house ad.
		Assert.StartsWith("== house ad", scene.Screen());
	}

	[Fact]
	public void TappingStartAgainWhileTheTitleClosesStartsNoSecondGame()
	{
		GameScene scene = Run.Start();
		TitleScreen title = scene.ui.titleMenu.GetComponent<TitleScreen>();
		title.btnStartGame();
		// The board's card button is pressed directly, between the two start taps, while the title
		// is still closing.
		scene.board.Cards[4].btnPlaceCard();
		title.btnStartGame();
		Engine.RunUntilIdle();

		// A second game starting here would clear the board, and cell 4 would be empty again.
		Assert.NotEqual("", scene.Cell(4));
	}

	[Fact]
	public void PlacingACardFillsAnEmptyCellDrawsANextNumberAndSpendsAQuestTurn()
	{
		GameScene scene = Run.Game();
		string next = scene.board.NextNumberCard.NumberText.text;

		scene.Press("4");
		Assert.Equal(next, scene.Cell(4));
		Assert.Equal(9, scene.quest.leftTurn);
		Assert.Equal(scene.board.nextNumber.ToString(), scene.board.NextNumberCard.NumberText.text);

		// Cell 4 is already taken, so this press must do nothing: the cell keeps its number and no
		// quest turn is spent.
		scene.board.nextNumber = 1;
		scene.Press("4");
		Assert.Equal(next, scene.Cell(4));
		Assert.Equal(9, scene.quest.leftTurn);
	}

	[Fact]
	public void ThreeEqualCardsOfTheQuestNumberCompleteItAndGrantAnItem()
	{
		GameScene scene = Run.Game();
		int target = scene.quest.targetNumber;

		// This fills the bottom row, cells 6 to 8, with three equal quest numbers.
		for (int cell = 6; cell < 9; cell++) scene.Place(cell, target);

		Assert.Contains("no quest\nitems ", scene.Screen());
		Assert.DoesNotContain("items none", scene.Screen());
	}

	[Fact]
	public void AWatchedRewardAdCompletesTheQuest()
	{
		GameScene scene = Run.Game();

		// Press returns null when it finds the button, and a message when it does not.
		Assert.Null(scene.Press("ad"));

		Assert.Contains("ads: video rewardedVideo watched to the end", Run.printed.ToString());
		Assert.False(scene.quest.ActiveObject.activeSelf);
		Assert.DoesNotContain("items none", scene.Screen());
	}

	[Fact]
	public void ItemsChangeTheNextNumberAndTheBombClearsAPickedCard()
	{
		GameScene scene = Run.Game();
		// Each item is made usable by hand, because a fresh game holds none.
		foreach (UnityEngine.UI.Button item in new[] { scene.items.PlusButton, scene.items.MinusButton, scene.items.SwapButton, scene.items.BombButton }) {
			item.interactable = true;
		}
		scene.Place(4, 5);
		scene.board.nextNumber = 3;

		scene.Press("plus");
		Assert.Equal("4", scene.board.NextNumberCard.NumberText.text);
		scene.Press("minus");
		Assert.Equal("3", scene.board.NextNumberCard.NumberText.text);
		// Swap replaces the next number, here 3, with another one.
		scene.Press("swap");
		Assert.NotEqual("3", scene.board.NextNumberCard.NumberText.text);
		scene.Press("bomb");
		// Each use spends its item, so after plus, minus and swap the bomb is the last one left.
		Assert.EndsWith("items none  BOMB: pick a card", scene.Screen());
		scene.Press("4");

		Assert.Equal("", scene.Cell(4));
		// The bomb adds the cleared card's number to the score: 5 from cell 4.
		Assert.Equal(5, scene.board.score);
		Assert.EndsWith("items none", scene.Screen());
	}

	[Fact]
	public void AFullBoardEndsTheGameSavesTheBestScoreAndRestartClearsIt()
	{
		GameScene scene = Run.Game();
		// These three cells form the top row, and 2 + 3 + 4 = 9, so the row scores 9 and is
		// cleared.
		scene.Place(0, 2);
		scene.Place(1, 3);
		scene.Place(2, 4);
		// No line here scores: the rows sum to 4, 5 and 4, the columns to 4, 4 and 5, the
		// diagonals to 5 and 5, and none holds three equal numbers.
		int[] noLine = { 1, 1, 2, 2, 2, 1, 1, 1, 2 };
		for (int cell = 0; cell < 9; cell++) scene.Place(cell, noLine[cell]);

		Assert.Contains("game over (score 9)", scene.Screen());
		Assert.Contains("best 9", scene.Screen());
		Assert.Contains("leaderboard: YOUR_LEADERBOARD_ID best score 9", Run.printed.ToString());

		scene.Press("restart");
		Assert.Contains("mode kInGame  score 0", scene.Screen());
		Assert.All(Enumerable.Range(0, 9), cell => Assert.Equal("", scene.Cell(cell)));
	}

	[Fact]
	public void PauseOpensByButtonOrEscapeAndResumesRestartsOrGivesUp()
	{
		GameScene scene = Run.Game();
		// Three nexts close the tip pages and close dismisses the house ad, so the pause layer
		// opens on a bare board.
		scene.Press("next");
		scene.Press("next");
		scene.Press("next");
		scene.Press("close");
		scene.Place(4, 5);

		scene.Press("pause");
		Assert.StartsWith("== pause", scene.Screen());
		scene.Press("resume");
		Assert.StartsWith("== board", scene.Screen());
		scene.Press("esc");
		Assert.StartsWith("== pause", scene.Screen());
		scene.Press("close");
		Assert.StartsWith("== board", scene.Screen());
		scene.Press("pause");
		scene.Press("restart");
		Assert.StartsWith("== board\nmode kInGame  score 0", scene.Screen());
		Assert.Equal("", scene.Cell(4));
		// Giving up goes through the pause menu, so the game ends without a full board.
		scene.GiveUp();
		Assert.StartsWith("== game over", scene.Screen());
	}

	[Fact]
	public void EscapeClosesTheTopPopupOpensTheExitBoxAndLeavesAGameOver()
	{
		GameScene scene = Run.Start();
		bool quit = false;
		Application.quitting += () => quit = true;

		scene.Press("esc");
		Assert.StartsWith("== title\n", scene.Screen());
		// The first escape closed the house ad, and this one on the bare title opens the exit box.
		scene.Press("esc");
		Assert.StartsWith("== title | exit", scene.Screen());
		scene.Press("close");
		Assert.StartsWith("== title\n", scene.Screen());
		scene.Press("start");
		scene.GiveUp();
		scene.Press("esc");
		// Escape on a game over returns to the title.
		Assert.StartsWith("== title | tip page 1\nmode kTitle", scene.Screen());
		scene.Press("next");
		scene.Press("next");
		scene.Press("next");
		scene.Press("esc");
		scene.Press("exit");
		// The exit button quits the application, which raises the quitting event.
		Assert.True(quit);
	}

	[Fact]
	public void SoundAndMusicToggleAndAreKeptForTheNextStart()
	{
		GameScene scene = Run.Start();
		scene.Press("settings");
		Assert.Contains("settings (sound on, music on)", scene.Screen());
		int clicks = scene.sound.clickSound.playCount;

		scene.Press("sound");
		// Sound is turned off by this press, so its own click is not played.
		Assert.Equal(clicks, scene.sound.clickSound.playCount);
		scene.Press("music");
		Assert.False(scene.sound.bgmSource.isPlaying);
		Assert.Contains("settings (sound off, music off)", scene.Screen());
		scene.Press("leaderboard");
		Assert.Contains("leaderboard: shown", Run.printed.ToString());

		// The same data folder keeps the saved settings, so music stays off on the next start.
		scene = Run.Start(sameFolder: true);
		Assert.False(scene.sound.bgmSource.isPlaying);
		scene.Press("settings");
		scene.Press("music");
		Assert.True(scene.sound.bgmSource.isPlaying);
		Assert.Contains("settings (sound off, music on)", scene.Screen());
	}

	[Fact]
	public void TheNinthGameOverAsksForAReview()
	{
		GameScene scene = Run.Game();
		// This loop ends eight games; the review box waits for the ninth.
		for (int i = 1; i < 9; i++) {
			scene.GiveUp();
			scene.Press("restart");
		}
		Assert.DoesNotContain("review", scene.Screen());
		scene.GiveUp();
		Assert.Contains("review", scene.Screen());

		scene.Press("rate");
		Assert.Contains("open url: market://details?id=com.brilalia.ninemaker", Run.printed.ToString());
		// Rating closes the review box.
		Assert.DoesNotContain("review", scene.Screen());
	}

	[Fact]
	public void ShareCapturesTheScreenToAFileAndHandsItOn()
	{
		GameScene scene = Run.Start();

		scene.Press("share");

		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "capture.png"));
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		// The first four bytes are the PNG signature.
		Assert.Equal(new byte[] { 0, 0, 2, 208, 0, 0, 5, 0 }, png.Skip(16).Take(8));
		Assert.Contains("share: 9maker | make 9! #9maker | https://play.google.com/store/apps/details?id=com.brilalia.ninemaker | image 720x1280",
			Run.printed.ToString());
	}

	[Fact]
	public void NoAdsReachesBillingWhichAnswersUnpaid()
	{
		GameScene scene = Run.Game();
		scene.GiveUp();

		Assert.Null(scene.Press("noads"));

		Assert.Contains("billing: NoAds not paid", Run.printed.ToString());
		// An unpaid answer leaves the no-ads button on screen, so it can be pressed again.
		Assert.Null(scene.Press("noads"));
	}

	[Fact]
	public void TheNextStartReadsBackTheSavedData()
	{
		GameScene scene = Run.Game();
		scene.Place(3, 4);
		// Middle row 4 + 4 + 1 = 9, so the best score saved is 9.
		scene.Place(4, 4);
		scene.Place(5, 1);
		scene.GiveUp();
		scene.Press("settings");
		scene.Press("sound");

		scene = Run.Start(sameFolder: true);
		Assert.Contains("best 9", scene.Screen());
		Assert.Equal(1, DataManager.instance.archivementData.gameoverCounter);
		Assert.False(Setting.isSound);
		scene.Press("start");
		// Tips are shown only on the first play, so this start opens with the house ad alone.
		Assert.StartsWith("== house ad\nmode kInGame", scene.Screen());
	}
}
