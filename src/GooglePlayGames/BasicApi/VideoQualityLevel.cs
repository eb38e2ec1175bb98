namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Unknown is -1; the valid levels run 0 to 3 from lowest to highest quality.
    /// </summary>
    public enum VideoQualityLevel
    {
        // Summary: Represents VideoQualityLevel.Unknown.
        Unknown = -1,
        // Summary: Represents VideoQualityLevel.SD
        SD = 0,
        // Summary: Represents VideoQualityLevel.HD
        HD = 1,
        // Summary: Represents VideoQualityLevel.XHD
        XHD = 2,
        // Summary: Represents VideoQualityLevel.FullHD
        FullHD = 3,
    }
}
