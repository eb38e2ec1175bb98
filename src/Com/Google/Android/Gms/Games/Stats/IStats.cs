namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    // API Wrapper for Stats.
    // See http://developer.android.com/reference/com/google/android/gms/games/Stats.html
    public interface Stats
    {
        /// <summary>
        /// The bool is passed through as the second argument of the native loadPlayerStats call.
        /// </summary>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
            GoogleApiClient arg_GoogleApiClient_1,
            bool arg_bool_2);
    }

    // Native object wrapper for Stats_LoadPlayerStatsResult
    public interface Stats_LoadPlayerStatsResult : Result
    {
        /// <summary>
        /// Gives the stats carried by a completed load result.
        /// </summary>
        PlayerStats getPlayerStats();
    }
}
