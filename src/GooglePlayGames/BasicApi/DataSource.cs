namespace GooglePlayGames.BasicApi
{
    // Summary: Enumerates valid options for a data source when fetching data.
    public enum DataSource
    {
        // Summary: Indicates to read from cache or network, whichever is available
        ReadCacheOrNetwork = 0,

        // Summary: Specifies to load data strictly from the network.
        ReadNetworkOnly = 1,
    }
}
