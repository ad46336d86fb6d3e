// Stand-in for the cross-promotion module (CM_main: instance, TargetAppUrl, CM_LageBanner): plain, with an example store address and a blank banner.
using UnityEngine;

public class CM_main
{
    static CM_main current;

    /// <summary>Created on first use.</summary>
    public static CM_main instance
    {
        get { return current ?? (current = new CM_main()); }
    }

    public string TargetAppUrl = "https://play.google.com/store/apps/details?id=com.example.promoted";
    public Texture2D CM_LageBanner = new Texture2D { name = "CM_LageBanner" };
}
