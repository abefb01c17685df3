// Stand-in for the I2 Localization plug-in (current language, global parameter providers) and the
// TextMesh Pro namespace the scripts import.
using System.Collections.Generic;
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
