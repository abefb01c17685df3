/*
 * Builds the settings and call panels, each a Panel carrying its controller component, and hands
 * every control to that controller through Set. Slider, toggle and dropdown callbacks are attached
 * by method name on the controller while the controls are built.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        /// <summary>Settings: volume sliders, option toggles, the voice list and the account buttons.</summary>
        private GameObject SettingsPanel()
        {
            var p = Panel("SettingsPanel");
            var t = p.transform;
            var panel = Add<SettingsPanel>(p);
            Set(panel, "closeButton", Button("CloseButton", t, "X", 850, 450));
            // Each name drives four strings: "Music" gives the object "MusicSlider", the callback
            // "SetMusicVolume", the label "Music volume" and the member "musicSlider".
            string[] sliders = { "Music", "Speak", "Button", "Game" };
            for (int i = 0; i < sliders.Length; i++)
            {
                var s = Slider(sliders[i] + "Slider", t, panel, "Set" + sliders[i] + "Volume");
                // Stacked 110 apart from y = 350, so the four land at 350, 240, 130 and 20.
                s.transform.localPosition = new Vector3(-500, 350 - i * 110, 0);
                Text("Label", s.transform, sliders[i] + " volume");
                Set(panel, sliders[i].ToLower() + "Slider", s);
            }
            var percentage = Go("PercentageOption", t, 300, -250);
            Set(panel, "percentageButton", percentage);
            // Each row holds the member name, the callback and the label. The object name is the
            // member name with its first letter raised, so "menuToggle" gives "MenuToggle".
            string[,] toggles = { { "subTitleToggle", "SubTitleSelect", "Subtitles" }, { "menuToggle", "MenuSelect", "Window menu" },
                { "downloadToggle", "ContentSelect", "Keep files" }, { "downloadToggleByte", "ContentSelectByte", "Keep data" },
                { "aISoundsToggle", "AiSoundSelect", "AI sounds" }, { "percentageToggle", "PercentageSelect", "Show percentage" } };
            for (int i = 0; i < toggles.GetLength(0); i++)
            {
                var field = toggles[i, 0];
                // Only the sixth row, the percentage toggle, goes inside the PercentageOption
                // holder and keeps its own position there. The other five are placed at x = 300, y
                // = 350, 250, 150, 50 and -50.
                var toggle = Toggle(char.ToUpper(field[0]) + field.Substring(1), i == 5 ? percentage.transform : t, panel, toggles[i, 1]);
                if (i < 5) toggle.transform.localPosition = new Vector3(300, 350 - i * 100, 0);
                Text("Label", toggle.transform, toggles[i, 2]);
                Set(panel, field, toggle);
            }
            Set(panel, "downloadToggleText", Text("DownloadToggleText", t, "Storage", 700, 100).gameObject);
            var voices = Add<Dropdown>(Go("VoicerBox", t, -500, -150));
            // The dropdown itself is stored as the argument passed to DropdownChanged.
            voices.onValueChanged.AddPersistentListener(panel, "DropdownChanged", voices);
            Set(panel, "voicerBox", voices);
            // Sign-out and download-all hand over what Button returns, while delete-cache and
            // privacy hand over its GameObject, so these members differ in type.
            Set(panel, "signOutButton", Button("SignOutButton", t, "Sign out", -600, -420));
            Set(panel, "downloadAllButton", Button("DownloadAllButton", t, "Download all", -200, -420));
            Set(panel, "deleteCacheButton", Button("DeleteCacheButton", t, "Delete cache", 200, -420).gameObject);
            Set(panel, "ppButton", Button("PrivacyButton", t, "Privacy policy", 600, -420).gameObject);
            return p;
        }

        private GameObject CallPanel()
        {
            var p = Panel("CallPanel");
            var panel = Add<CallPanel>(p);
            Text("CallText", p.transform, "Call us for help.", 0, 100);
            Set(panel, "closeButton", Button("CloseButton", p.transform, "X", 850, 450));
            Set(panel, "callButton", Button("CallNowButton", p.transform, "Call"));
            return p;
        }
    }
}
