// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): a working replacement keeping its values obscured in PlayerPrefs.
using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Each value lives in PlayerPrefs under a hash of its key, as its type letter and text XOR-ed with the key, in base64;
    /// a value read back as another type gives the default. An index of its own entries lets DeleteAll remove only them.
    /// </summary>
    public static class ObscuredPrefs
    {
        const string Salt = "obscured-prefs:";
        static readonly string IndexKey = Hash("\u0001index");

        public static void SetInt(string key, int value) { Put(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetLong(string key, long value) { Put(key, 'l', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Put(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetBool(string key, bool value) { Put(key, 'b', value ? "1" : "0"); }
        public static void SetString(string key, string value) { Put(key, 's', value ?? string.Empty); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            string text = Take(key, 'i');
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static long GetLong(string key, long defaultValue = 0)
        {
            long v;
            string text = Take(key, 'l');
            return text != null && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            string text = Take(key, 'f');
            return text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            string text = Take(key, 'b');
            return text == null ? defaultValue : text == "1";
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Take(key, 's') ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(Hash(key));
        }

        /// <summary>Deletes every value set through ObscuredPrefs and nothing else.</summary>
        public static void DeleteAll()
        {
            // Plain PlayerPrefs entries are left in place here: only keys listed in the index are
            // removed. The library's DeleteAll clears every PlayerPrefs key.
            foreach (string hashed in Index())
            {
                PlayerPrefs.DeleteKey(hashed);
            }
            PlayerPrefs.DeleteKey(IndexKey);
            PlayerPrefs.Save();
        }

        static string[] Index()
        {
            return PlayerPrefs.GetString(IndexKey, "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static void Put(string key, char type, string text)
        {
            string hashed = Hash(key);
            string[] index = Index();
            if (!index.Contains(hashed))
            {
                PlayerPrefs.SetString(IndexKey, string.Join("|", index.Concat(new[] { hashed })));
            }
            PlayerPrefs.SetString(hashed, Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(type + text), key)));
        }

        static string Take(string key, char type)
        {
            string hashed = Hash(key);
            if (!PlayerPrefs.HasKey(hashed))
            {
                return null;
            }
            try
            {
                // Only the type letter is checked, so an altered value decodes to other text or
                // falls back to the default without notice. The library can report altered values.
                string text = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(PlayerPrefs.GetString(hashed, "")), key));
                return text.Length > 0 && text[0] == type ? text.Substring(1) : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        static byte[] Xor(byte[] data, string key)
        {
            byte[] mask = Encoding.UTF8.GetBytes(Salt + key);
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= mask[i % mask.Length];
            }
            return data;
        }

        static string Hash(string key)
        {
            return "op_" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Salt + key)), 0, 12);
        }
    }
}
