// Stand-in settings: the machine-level choices the engine stand-in takes from the environment (STANDIN_<NAME>) or from the start.
using System;
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// DATA (data folder), LANGUAGE (system language), DEVICE_MODEL, DATA_PATH (Application.dataPath), HOSTS (host=127.0.0.1:port,...).
    /// </summary>
    public static class Settings
    {
        static readonly Dictionary<string, string> overrides = new Dictionary<string, string>();

        public static string Get(string name, string fallback = null)
        {
            string value;
            if (overrides.TryGetValue(name.ToUpperInvariant(), out value) && value != null)
            {
                return value;
            }
            value = Environment.GetEnvironmentVariable("STANDIN_" + name.ToUpperInvariant());
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static void Set(string name, string value)
        {
            overrides[name.ToUpperInvariant()] = value;
        }
    }

    /// <summary>
    /// Only hosts that HOSTS points at this machine are reached; every other address is unreachable here.
    /// </summary>
    public static class Net
    {
        public static Uri Resolve(Uri uri)
        {
            foreach (string entry in (Settings.Get("HOSTS", "") ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=');
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    string target = pair[1].Trim();
                    if (!(target.StartsWith("127.") || target.StartsWith("localhost")))
                    {
                        return null;
                    }
                    return new Uri("http://" + target + uri.PathAndQuery);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// What outside services receive is printed to standard output with the service's name in brackets.
    /// </summary>
    public static class Report
    {
        public static event Action<string, string> Received;

        public static void Service(string service, string text)
        {
            Console.Out.WriteLine("[" + service + "] " + text);
            if (Received != null)
            {
                Received(service, text);
            }
        }
    }
}
