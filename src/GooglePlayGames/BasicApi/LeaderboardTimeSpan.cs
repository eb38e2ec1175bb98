namespace GooglePlayGames.BasicApi
{
    // Summary: Describes what time span the leaderboard should show.
    public enum LeaderboardTimeSpan
    {
        // Summary: Shows today's high scores.
        Daily = 1,

        // Summary: Shows high scores from the past week.
        Weekly = 2,

        // Summary: Shows all time high scores.
        AllTime = 3,
    }
}
