/// <summary>
/// Build-wide settings: the store this build is for and the content version it reports.
/// </summary>
public static class GlobalSetting
{
    public static StoreMarket storeMarket = StoreMarket.GooglePlay;

    public static class ConfigData
    {
        public static string AppContentVersion = "1.0.0";
    }
}
