namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Unknown is -1, outside the valid capture modes.
    /// </summary>
    public enum VideoCaptureMode
    {
        // Summary: Represents VideoCaptureMode.Unknown.
        Unknown = -1,
        // Summary: Represents VideoCaptureMode.File.
        File = 0,
        // Summary: Represents VideoCaptureMode.Stream.
        Stream = 1,
    }
}
