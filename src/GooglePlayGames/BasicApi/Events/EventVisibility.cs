namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Values start at 1, so default(EventVisibility) is 0 and names no state.
    /// </summary>
    public enum EventVisibility
    {
        // Summary: Indicates that an event should be hidden from the player until
        // made visible.
        Hidden = 1,

        // Summary: Indicates that an event should be always be shown to the player.
        Revealed = 2,
    }
}
