/// <summary>
/// Holds the best-guardians leaderboard identifier as a string constant.
/// </summary>
public static class GPGSIds {
	public const string leaderboard_best_guardians = "YOUR_LEADERBOARD_ID";
}
