using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI texts by key in the chosen language, read from Resources/Texts/Localization: a header line
/// "KEY, EN, KR" and one key a line, columns split by tabs; "\n" in a text is a line break.
/// </summary>
public static class LocalizationText
{
    static Dictionary<string, Dictionary<string, string>> table;
    static string language = "EN";

    /// <summary>
    /// Picks the column, "EN" or "KR"; an unknown language falls back to English.
    /// </summary>
    public static void SetLanguage(string lang)
    {
        LoadTable();
        language = string.IsNullOrEmpty(lang) ? "EN" : lang.ToUpperInvariant();
    }

    /// <summary>
    /// The key's text in the chosen language, its English text when that is missing, or an empty
    /// string for an unknown key.
    /// </summary>
    public static string GetText(string key)
    {
        LoadTable();

        Dictionary<string, string> texts;
        if (key == null || table.TryGetValue(key, out texts) == false)
        {
            return string.Empty;
        }

        string text;
        if (texts.TryGetValue(language, out text) && string.IsNullOrEmpty(text) == false)
        {
            return text;
        }

        return texts.TryGetValue("EN", out text) ? text : string.Empty;
    }

    static void LoadTable()
    {
        if (table != null)
        {
            return;
        }

        table = new Dictionary<string, Dictionary<string, string>>();

        TextAsset textAsset = Resources.Load<TextAsset>("Texts/Localization");
        if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
        {
            Debug.LogWarning("Localization table missing");
            return;
        }

        string[] lines = textAsset.text.Replace("\r", string.Empty).Split('\n');
        string[] languages = null;

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }

            string[] columns = lines[i].Split('\t');

            // The first line names the language of each column after the key.
            if (languages == null)
            {
                languages = columns;
                continue;
            }

            Dictionary<string, string> texts = new Dictionary<string, string>();
            for (int c = 1; c < columns.Length && c < languages.Length; c++)
            {
                texts[languages[c].Trim()] = columns[c].Replace("\\n", "\n");
            }

            table[columns[0].Trim()] = texts;
        }
    }
}
