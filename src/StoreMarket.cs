/// <summary>
/// The store a build is published to.
/// </summary>
public enum StoreMarket
{
    GooglePlay,
    AppStore,
    OneStore,
    AmazonStore
}
