using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the app's language, whether lesson files ship inside Resources, and per-language assets
/// (start picture, menu voice and the voices the settings offer).
/// </summary>
public class LanguageManager : Singleton<LanguageManager>
{
    [Serializable]
    public class LanguageClass
    {
        public CaltarelConstants.CaltarelLanguage language;
        public Sprite startSprite;
        public CaltarelConstants.VoicesClass menuVoicer;
        public CaltarelConstants.VoicesClass[] availableVoices;
    }

    public CaltarelConstants.CaltarelLanguage caltarelLanguage;
    public bool isDataFoldersIncluded;
    public LanguageClass[] languages;

    /// <summary>
    /// Arabic text comes back in right-to-left display order, line by line; other languages and
    /// null pass unchanged.
    /// </summary>
    public string CheckRTL(string text)
    {
        if (text == null || caltarelLanguage != CaltarelConstants.CaltarelLanguage.Arabic) return text;
        return string.Join("\n", text.Split('\n').Select(line => new string(line.Reverse().ToArray())));
    }

    /// <summary>
    /// The language's name, as I2 knows it (ApplicationManager hands it on).
    /// </summary>
    public override string ToString()
    {
        return caltarelLanguage.ToString();
    }
}
