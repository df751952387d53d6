/// <summary>
/// Holds the leaderboard ID string as a compile-time constant.
/// </summary>
public static class GPGSIds {
	public const string leaderboard_best_score = "YOUR_LEADERBOARD_ID"; // ベストスコア
}
