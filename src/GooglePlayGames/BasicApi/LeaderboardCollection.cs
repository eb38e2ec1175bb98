namespace GooglePlayGames.BasicApi
{
    // Summary: Describes what collection of the leaderboard should be shown.
    public enum LeaderboardCollection
    {
        // Summary: Show everone's high scores on this leaderboard
        Public = 1,

        // Summary: Show only the social high scores on the leaderboard
        // (i.e. friends and the logged in user).
        Social = 2,
    }
}
