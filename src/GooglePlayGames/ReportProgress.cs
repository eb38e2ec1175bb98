/*
 * Declares a delegate that reports a progress value for an id and answers through a bool callback.
 */
namespace GooglePlayGames
{
    using System;
    using Achievement = GooglePlayGames.BasicApi.Achievement;

    internal delegate void ReportProgress(string id, double progress, Action<bool>
    callback);
}
