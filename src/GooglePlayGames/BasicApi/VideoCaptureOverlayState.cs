namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Unknown is -1 and there is no 0 value, so default(VideoCaptureOverlayState) is not a named
    /// state.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        // Summary: Represents VideoCaptureOverlayState.Unknown.
        Unknown = -1,
        // Summary: Represents VideoCaptureOverlayState.Shown.
        Shown = 1,
        // Summary: Represents VideoCaptureOverlayState.Started.
        Started = 2,
        // Summary: Represents VideoCaptureOverlayState.Stopped.
        Stopped = 3,
        // Summary: Represents VideoCaptureOverlayState.Dismissed.
        Dismissed = 4,
    }
}
