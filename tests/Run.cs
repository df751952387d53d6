using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start does, on a fresh data folder unless the same one is asked for.
static class Run
{
	private static GameScene last;
	public static StringWriter printed;

	public static GameScene Start(bool sameFolder = false)
	{
		if (last != null) UnityEngine.Object.Destroy(last.root);
		GameManager.instance = null;
		UiManager.instance = null;
		BoardManager.instance = null;
		DataManager.instance = null;
		SoundManager.instance = null;
		EffectManager.instance = null;
		RTShareManager.instance = null;
		LocalizationManager.instance = null;
		AdManager.instance = null;
		PurchaserManager.instance = null;
		RTGameCenter.instance = null;
		Setting.isInitialized = false;
		if (!sameFolder) {
			if (last != null) Directory.Delete(Application.persistentDataPath, true);
			Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
		}
		Console.SetOut(printed = new StringWriter());
		last = new GameScene();
		return last.Load();
	}

	// A started game, past the title.
	public static GameScene Game()
	{
		GameScene scene = Start();
		scene.Press("start");
		return scene;
	}

	// Places the given number, as if it were the next one, on a cell.
	public static void Place(this GameScene scene, int cell, int number)
	{
		scene.board.nextNumber = number;
		Assert.Null(scene.Press(cell.ToString()));
	}

	public static string Cell(this GameScene scene, int cell) => scene.board.Cards[cell].NumberText.text;

	public static void GiveUp(this GameScene scene)
	{
		scene.Press("pause");
		scene.Press("giveup");
	}
}
