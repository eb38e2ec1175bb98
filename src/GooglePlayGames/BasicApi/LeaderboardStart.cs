namespace GooglePlayGames.BasicApi
{
    // Summary: Specifies what the initial contents of the leaderboard should show.
    public enum LeaderboardStart
    {
        // Summary: Load the leaderboard showing the top scores.
        TopScores = 1,

        // Summary: Load the leaderboard showing the currently logged in user in the
        //middle of the results.
        PlayerCentered = 2,
    }
}
