// Stand-in for the AppsFlyer SDK (AppsFlyer.init, setAppID): plain, printing what the attribution service receives.
using StandIn;

public static class AppsFlyer
{
    public static void init(string devKey)
    {
        Report.Service("appsflyer", "init " + devKey);
    }

    public static void setAppID(string appId)
    {
        Report.Service("appsflyer", "app id " + appId);
    }
}
