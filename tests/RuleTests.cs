/*
 * Checks the rules the jobs rest on: how lines score and clear, when quests start and end, how
 * items and the bomb behave, how often interstitial ads appear, the bounds of the random helper,
 * and what loading refuses. Most tests set the next number through Place and then press a cell, so
 * every result follows from fixed numbers and not from chance.
 */
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Brilalia;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
	[Theory]
	[InlineData(new[] { 3, 4, 5 }, new[] { 2, 3, 4 }, 9)]     // a row that sums to 9
	[InlineData(new[] { 1, 4, 7 }, new[] { 1, 1, 1 }, 3)]     // a column of three equal numbers
	[InlineData(new[] { 0, 4, 8 }, new[] { 5, 2, 2 }, 9)]     // the diagonal
	[InlineData(new[] { 2, 4, 6 }, new[] { 7, 7, 7 }, 21)]    // the other diagonal
	[InlineData(new[] { 1, 2, 3, 6, 0 }, new[] { 4, 4, 4, 4, 1 }, 17)] // a row and a column share cell 0, counted once
	[InlineData(new[] { 0, 1 }, new[] { 4, 5 }, 0)]           // a line with an empty cell scores nothing
	public void LinesScoreTheirCellsOnceAndClearThem(int[] cells, int[] numbers, int score)
	{
		GameScene scene = Run.Game();

		for (int i = 0; i < cells.Length; i++) scene.Place(cells[i], numbers[i]);

		Assert.Equal(score.ToString(), scene.board.scoreText.text);
		// A scoring placement clears every cell it counted, while a score of 0 leaves them all
		// filled.
		Assert.All(cells, cell => Assert.Equal(score > 0, scene.Cell(cell) == ""));
	}

	[Fact]
	public void AQuestRunsTenTurnsAndCrossingFiftyStartsOneOnlyWhenNoneRuns()
	{
		GameScene scene = Run.Game();

		// Three rows of 8s (never the first quest's number) score 72 in nine turns.
		for (int turn = 0; turn < 9; turn++) scene.Place(turn % 3, 8);
		Assert.Equal(72, scene.board.score);
		// Nine placements spent nine of the quest's ten turns, and passing 50 started no second
		// quest because one was running.
		Assert.Contains("quest " + scene.quest.targetNumber + ", 1 turns left\nitems none", scene.Screen());
		// The tenth turn ends the quest without its number being completed.
		scene.Place(4, 1);
		Assert.Contains("no quest", scene.Screen());

		for (int turn = 0; turn < 6; turn++) scene.Place(6 + turn % 3, 8);
		// The score passes 100 only on the last turn, from 96 to 120, and the new quest still has
		// all ten turns.
		Assert.Equal(120, scene.board.score);
		Assert.Contains(", 10 turns left", scene.Screen());
	}

	[Fact]
	public void AnItemNotHeldDoesNothingAndABombOnAnEmptyBoardIsKept()
	{
		GameScene scene = Run.Game();
		scene.board.nextNumber = 3;

		Assert.Equal("'plus' is not on screen", scene.Press("plus"));
		Assert.Equal(3, scene.board.nextNumber);

		scene.items.BombButton.interactable = true;
		scene.Press("bomb");
		// With no card on the board the bomb stays held, and the next press on a cell places a
		// number normally.
		Assert.EndsWith("items bomb", scene.Screen());
		scene.Place(4, 3);
		Assert.Equal("3", scene.Cell(4));
	}

	[Fact]
	public void ABombOnTheBottomRightCellPlaysThePop()
	{
		GameScene scene = Run.Game();
		scene.Place(8, 5);
		scene.items.BombButton.interactable = true;

		scene.Press("bomb");
		scene.Press("8");

		Assert.Equal("", scene.Cell(8));
		Assert.Contains(scene.sound.efxSources, source => source.clip == scene.board.popSound);
	}

	[Fact]
	public void InterstitialsShowOnTheSecondAndFourthOfEveryFourGameOversUnlessNoAds()
	{
		GameScene scene = Run.Game();
		string[] shown = new string[4];
		for (int i = 0; i < 4; i++) {
			Run.printed.GetStringBuilder().Clear();
			scene.GiveUp();
			scene.Press("restart");
			// Only the ad lines printed during each game over and restart are kept, one string per
			// round.
			shown[i] = string.Concat(Run.printed.ToString().Split('\n').Where(line => line.StartsWith("ads:")));
		}
		Assert.Equal(new[] { "", "ads: unity interstitial shown", "", "ads: admob interstitial shown" }, shown);

		PurchaserManager.instance.isNoAds = true;
		scene.GiveUp();
		scene.Press("restart");
		scene.GiveUp();
		// Only the text after the last admob line is checked, so it covers the two game overs
		// played with no-ads on.
		Assert.DoesNotContain("interstitial", Run.printed.ToString().Split("admob interstitial shown").Last());
	}

	[Fact]
	public void RandomRangeIntStaysWithinItsBounds()
	{
		// The upper bound is excluded, and equal bounds return that bound.
		for (int i = 0; i < 1000; i++) Assert.InRange(RTRandom.RandomRangeInt(3, 7), 3, 6);
		Assert.Equal(5, RTRandom.RandomRangeInt(5, 5));
	}

	[Fact]
	public void ASaveHoldingATypeOutsideTheSaveDataIsRefused()
	{
		Run.Start();
		MemoryStream stream = new MemoryStream();
		new BinaryFormatter().Serialize(stream, new System.Version(1, 0));
		PlayerPrefs.SetString("u", System.Convert.ToBase64String(stream.ToArray()));
		// Marking the first play as done makes the next start read the saved data instead of
		// writing new data.
		PlayerPrefs.SetString("firstplay", "0");

		// A saved value whose type is outside the save data fails to load.
		Assert.Throws<SerializationException>(() => Run.Start(sameFolder: true));
	}

	[Fact]
	public void CaptureTargetScreenShowsTheShotWithoutWritingAFile()
	{
		GameScene scene = Run.Start();

		scene.share.CaptureTargetScreen();
		Engine.RunUntilIdle();

		Assert.IsType<Texture2D>(scene.share.uitextureRawImage.texture);
		// The shot is only displayed; no file is written.
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "capture.png")));
	}
}
