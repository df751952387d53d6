// Stand-in for Unity's platform services (not the engine itself): the application, the screen,
// PlayerPrefs kept in a file, random numbers, scene loading and the ads SDK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "nine-puzzle");
		public static int targetFrameRate;
		public static event Action quitting;

		// No store or browser here: the address is printed.
		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);

		public static void Quit() => quitting?.Invoke();
	}

	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum SystemLanguage { English = 10, Korean = 23 }

	public static class Random
	{
		private static readonly System.Random random = new System.Random();
		public static float Range(float minInclusive, float maxInclusive) =>
			minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}

	// Written through at once to a file in the data folder, so a second start reads it back.
	public static class PlayerPrefs
	{
		private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

		private static Dictionary<string, string> Read() =>
			File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

		private static void Write(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
		}

		public static void SetString(string key, string value) => Write(key, value);
		public static string GetString(string key) => Read().TryGetValue(key, out string value) ? value : "";
		public static void SetInt(string key, int value) => Write(key, value.ToString());
		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static bool HasKey(string key) => Read().ContainsKey(key);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		// The host has built the scene's objects; loading tells the scripts that listen.
		public static void LoadScene(string sceneName) => sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// Stand-in for the ads SDK: no ad network here, a video is always ready and watched to the end.
	public static class Advertisement
	{
		public static bool IsReady(string placementId) => true;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("ads: video " + placementId + " watched to the end");
			showOptions.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
