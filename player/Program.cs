// The start: builds the game's scene, loads it, then reads one command a line and prints the
// screen after each. End of input or the game's own quit ends it.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		GameScene scene = new GameScene().Load();
		Console.WriteLine(scene.Screen());
		Console.WriteLine(scene.Commands);
		string line;
		while (!quit && (line = Console.ReadLine()) != null) {
			string said = scene.Press(line.Trim());
			if (said != null) Console.WriteLine(said);
			if (!quit) Console.WriteLine(scene.Screen());
		}
	}
}
