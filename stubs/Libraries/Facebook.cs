// Stand-in for the Facebook SDK's analytics (Facebook.Unity: FB.Init, IsInitialized, ActivateApp, LogAppEvent): plain, printing each event it receives.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIn;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Initializes at once and calls onInitComplete; the SDK never covers the game here, so onHideUnity is not called.</summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            Report.Service("analytics", "init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Report.Service("analytics", "activate app");
        }

        /// <summary>Prints the event's name, its value and its parameters as key=value sorted by key.</summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string text = logEvent + " value=" + (valueToSum.HasValue ? valueToSum.Value.ToString(CultureInfo.InvariantCulture) : "none");
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> p in parameters.OrderBy(p => p.Key, System.StringComparer.Ordinal))
                {
                    text += " " + p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                }
            }
            Report.Service("analytics", text);
        }
    }
}
