// Stand-in for the Unity engine's platform services (Debug, Application, SystemInfo, Screen, PlayerPrefs): plain, for running the game's code without the engine on a desktop that plays the phone.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    /// <summary>The data folder (Settings DATA) where the stand-in keeps what a phone keeps between runs.</summary>
    internal static class DataFolder
    {
        public static string Path
        {
            get { return System.IO.Path.GetFullPath(StandIn.Settings.Get("DATA", "./standin-data")); }
        }

        /// <summary>A value made once per data folder and read back on later runs.</summary>
        public static string StableValue(string fileName, Func<string> make)
        {
            string file = System.IO.Path.Combine(Path, fileName);
            if (File.Exists(file))
            {
                string kept = File.ReadAllText(file).Trim();
                if (kept.Length > 0) return kept;
            }
            string value = make();
            Directory.CreateDirectory(Path);
            File.WriteAllText(file, value);
            return value;
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    /// <summary>The engine's console goes to standard error.</summary>
    public static class Debug
    {
        static readonly Logger logger = new Logger();

        public static Logger unityLogger { get { return logger; } }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string kind, object message)
        {
            if (logger.logEnabled)
            {
                // All three levels go to one stream and differ only by a text prefix. Unity also
                // attaches a stack trace to each entry.
                Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
            }
        }
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>The stand-in plays the phone.</summary>
        public static bool isMobilePlatform { get { return true; } }

        /// <summary>Settings NETWORK may name another value (e.g. NotReachable); the default is a local network.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                NetworkReachability r;
                return Enum.TryParse(StandIn.Settings.Get("NETWORK", "ReachableViaLocalAreaNetwork"), true, out r)
                    ? r : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage l;
                return Enum.TryParse(StandIn.Settings.Get("LANGUAGE", "English"), true, out l) ? l : SystemLanguage.Unknown;
            }
        }

        public static string dataPath
        {
            get { return StandIn.Settings.Get("DATA_PATH", System.IO.Path.Combine(DataFolder.Path, "app")); }
        }

        /// <summary>
        /// No browser is opened here; the address is only reported.
        /// </summary>
        public static void OpenURL(string url) { StandIn.Report.Service("url", url); }

        public static void Quit() { StandIn.EngineLoop.Quit(); }

        /// <summary>
        /// Answers on the next frame, as the phone answers later, with an id kept in the data folder.
        /// </summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            string id = DataFolder.StableValue("advertising-id", () => Guid.NewGuid().ToString());
            Action answer = null;
            answer = () =>
            {
                StandIn.EngineLoop.Updating -= answer;
                // The callback always receives tracking enabled and an empty error, whatever the
                // device would report.
                callback(id, true, string.Empty);
            };
            StandIn.EngineLoop.Updating += answer;
            return true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return DataFolder.StableValue("device-id", () => Guid.NewGuid().ToString("N")); }
        }

        /// <summary>
        /// Unity reads the model from the device, but here it comes from Settings DEVICE_MODEL.
        /// </summary>
        public static string deviceModel { get { return StandIn.Settings.Get("DEVICE_MODEL", "StandIn Phone"); } }
    }

    /// <summary>A landscape phone screen.</summary>
    public static class Screen
    {
        public static bool autorotateToPortrait = true;
        public static bool autorotateToPortraitUpsideDown = true;
        public static bool autorotateToLandscapeLeft = true;
        public static bool autorotateToLandscapeRight = true;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// These are plain settable fields with fixed values, whereas Unity reads width, height and
        /// orientation from the device and does not let width and height be set.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>
    /// Kept in playerprefs.json in the data folder: read on first use, written on every change so a
    /// crash keeps it. A change of the data folder (Settings DATA) is noticed and read afresh.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        static Dictionary<string, JToken> values;
        static string loadedFrom;
        static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        static Dictionary<string, JToken> Values
        {
            get
            {
                string folder = DataFolder.Path;
                if (values == null || loadedFrom != folder)
                {
                    loadedFrom = folder;
                    string file = System.IO.Path.Combine(folder, FileName);
                    values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(file), ReadSettings) ?? new Dictionary<string, JToken>()
                        : new Dictionary<string, JToken>();
                }
                return values;
            }
        }

        /// <summary>Forgets what was read, so the next use reads the data folder again.</summary>
        public static void Reload() { values = null; }

        public static void SetInt(string key, int value) { Put(key, new JValue(value)); }
        public static void SetFloat(string key, float value) { Put(key, new JValue(value)); }
        public static void SetString(string key, string value) { Put(key, new JValue(value ?? string.Empty)); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JToken t;
            return Values.TryGetValue(key, out t) && t.Type == JTokenType.Integer ? t.Value<int>() : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JToken t;
            return Values.TryGetValue(key, out t) && t.Type == JTokenType.Float ? t.Value<float>() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JToken t;
            return Values.TryGetValue(key, out t) && t.Type == JTokenType.String ? t.Value<string>() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Dictionary<string, JToken> v = Values;
            Directory.CreateDirectory(loadedFrom);
            string file = System.IO.Path.Combine(loadedFrom, FileName);
            File.WriteAllText(file + ".tmp", JsonConvert.SerializeObject(v, Formatting.Indented));
            File.Move(file + ".tmp", file, true);
        }

        static void Put(string key, JToken value)
        {
            // Every Set and every delete writes the file at once, whereas Unity writes only on
            // Save or on quit.
            Values[key] = value;
            Save();
        }
    }
}
