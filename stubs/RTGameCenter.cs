// Stand-in for the leaderboard sign-in service (not the real one): it prints what would be sent
// or shown.
using System;
using UnityEngine;

public class RTGameCenter : MonoBehaviour
{
	public static RTGameCenter instance = null;

	void Awake()
	{
		if (instance == null) instance = this;
	}

	public void saveBestScoreLeaderboard() =>
		Console.WriteLine("leaderboard: " + GPGSIds.leaderboard_best_score + " best score " + DataManager.instance.bestScore);

	public void ShowLeaderboard() => Console.WriteLine("leaderboard: shown");
}
