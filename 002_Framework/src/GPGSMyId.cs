/// <summary>
/// Same leaderboard constant name and value as GPGSIds, in its own class.
/// </summary>
public static class GPGSMyId
{
	public const string leaderboard_best_guardians = "YOUR_LEADERBOARD_ID";
}
