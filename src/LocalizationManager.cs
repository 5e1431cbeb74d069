using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Texts of the chosen language from Resources/Localization.json. The language is kept in
/// PlayerPrefs ("Language", a SystemLanguage name); English when none is stored.
/// </summary>
public static class LocalizationManager
{
    private static Dictionary<string, Dictionary<string, string>> texts;

    /// <summary>
    /// Returns the text for the key in the current language, or the key itself when it is missing.
    /// Arabic is shaped for display without Hindu digits, so {0} placeholders still format.
    /// </summary>
    public static string GetLocalizedText(string key)
    {
        if (texts == null)
        {
            texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(Resources.Load<TextAsset>("Localization").text);
        }
        string text;
        if (!texts[CurrentLanguage()].TryGetValue(key, out text))
        {
            return key;
        }
        return IsRTL() ? ArabicSupport.ArabicFixer.Fix(text, false, false) : text;
    }

    public static bool IsRTL()
    {
        return CurrentLanguage() == SystemLanguage.Arabic.ToString();
    }

    public static void SetCurrentLanguage(SystemLanguage language)
    {
        PlayerPrefs.SetString("Language", language.ToString());
        PlayerPrefs.Save();
    }

    private static string CurrentLanguage()
    {
        return PlayerPrefs.GetString("Language", SystemLanguage.English.ToString());
    }
}
