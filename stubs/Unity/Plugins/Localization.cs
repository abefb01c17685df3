// Stand-in for the I2 Localization plug-in (current language, global parameter providers, a Text's
// Localize component) and the TextMesh Pro namespace the scripts import.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; }
        internal static readonly List<RegisterGlobalParameters> ParamManagers = new List<RegisterGlobalParameters>();

        /// <summary>The value the first enabled provider gives a parameter, or null.</summary>
        public static string GetTranslationParameter(string name)
        {
            foreach (var p in ParamManagers)
            {
                var v = p.GetParameterValue(name);
                if (!string.IsNullOrEmpty(v)) return v;
            }
            return null;
        }
    }

    /// <summary>
    /// Localizes the Text on its object: the term (here its own translation) with each {[Name]}
    /// filled from the global parameters, kept current every frame.
    /// </summary>
    public class Localize : MonoBehaviour
    {
        public string Term;

        void Update()
        {
            var text = GetComponent<UnityEngine.UI.Text>();
            if (text != null && Term != null)
                text.text = Regex.Replace(Term, @"\{\[(\w+)\]\}", m => LocalizationManager.GetTranslationParameter(m.Groups[1].Value) ?? m.Value);
        }
    }

    /// <summary>A provider of {[Parameter]} values; registered while enabled.</summary>
    public class RegisterGlobalParameters : MonoBehaviour
    {
        public virtual void OnEnable() { if (!LocalizationManager.ParamManagers.Contains(this)) LocalizationManager.ParamManagers.Add(this); }
        public virtual void OnDisable() { LocalizationManager.ParamManagers.Remove(this); }
        public virtual string GetParameterValue(string ParamName) { return null; }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Text { }
}
