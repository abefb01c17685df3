/*
 * Sets every settings control, then checks the values after the panel is reopened and after the
 * app restarts on the same data folder. It also covers the two storage toggles excluding each
 * other, the voice choice, download-all, cache delete, sign-out and the call panel. Open makes
 * sure the user is active so that the percentage option shows, opens the settings, and returns
 * only the text of the screen from the settings panel onward. Comparing that text as a whole
 * checks every control at once.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>Closes the first-start activation panel and opens the settings as an activated user (who sees the percentage option).</summary>
    private static string Open(TestApp app)
    {
        if (app.Has("ActivationPanel(Clone)")) app.Tap("ActivationPanel(Clone)/CloseButton");
        // Accept runs only when the user is not yet active, so calling Open a second time does not
        // accept again.
        if (Singleton<ApplicationManager>.Instance.userType != CaltarelConstants.UserType.Active) TestApp.Accept();
        app.Tap("SettingsButton");
        var screen = app.Show();
        // Cuts off everything shown before the settings panel, so the rest of the screen does not
        // affect the comparisons.
        return screen.Substring(screen.IndexOf("SettingsPanel(Clone)"));
    }

    [Fact]
    public void ValuesStandAfterReopenAndRestart()
    {
        string dir, panel;
        using (var app = new TestApp())
        {
            dir = app.DataDir;
            Open(app);
            // "type" sets a slider or dropdown value, and "tap" flips a toggle from its current
            // state. The last command closes the panel.
            foreach (var c in new[] { "type MusicSlider 0.3", "type SpeakSlider 0.4", "type ButtonSlider 0.5", "type GameSlider 0.6", "tap SubTitleToggle",
                "tap MenuToggle", "tap DownloadToggleByte", "tap AISoundsToggle", "tap PercentageToggle", "type VoicerBox 1", "tap SettingsPanel(Clone)/CloseButton" })
                app.Run(c);
            // With subtitles turned off, the Words item no longer shows its SubText.
            Assert.False(app.Has("SettingsPanel(Clone)") || app.Has("Words/SubText"));
            panel = Open(app);
            // DownloadToggle was never tapped, so it reads off while DownloadToggleByte reads on.
            // PercentageToggle reads off after a single tap.
            foreach (var s in new[] { "MusicSlider slider=0.30", "SpeakSlider slider=0.40", "ButtonSlider slider=0.50", "GameSlider slider=0.60", "SubTitleToggle toggle=off",
                "MenuToggle toggle=on", "DownloadToggle toggle=off", "DownloadToggleByte toggle=on", "AISoundsToggle toggle=on", "PercentageToggle toggle=off", "VoicerBox dropdown=1" })
                Assert.Contains(s, panel);
        }
        // A new TestApp on the same data directory stands for a restart. Its panel text must equal
        // the text seen before the restart.
        using (var app = new TestApp(dataDir: dir))
        {
            Assert.False(app.Has("Words/SubText"));
            Assert.Equal(panel, Open(app));
        }
    }

    [Fact]
    public void StorageTogglesAreExclusive()
    {
        using (var app = new TestApp())
        {
            Open(app);
            var settings = Singleton<SettingsManager>.Instance;
            app.Tap("DownloadToggle");
            // Turning DownloadToggle on switches DownloadToggleByte off and makes it not
            // interactable.
            Assert.Contains("DownloadToggleByte toggle=off not interactable", app.Show());
            Assert.True(settings.downloadContent && !settings.downloadContentByte);
            app.Tap("DownloadToggle");
            var screen = app.Show();
            Assert.Contains("DownloadToggle toggle=off not interactable", screen);
            // Turning DownloadToggle off again switches the byte toggle back on. The newline right
            // after "on" proves no "not interactable" follows, and \r is removed first so Windows
            // line ends also match.
            Assert.Contains("DownloadToggleByte toggle=on\n", screen.Replace("\r", ""));
            Assert.True(!settings.downloadContent && settings.downloadContentByte);
        }
    }

    [Fact]
    public void VoiceChoiceSetsTheSpeechVoice()
    {
        using (var app = new TestApp())
        {
            Open(app);
            app.Run("type VoicerBox 1");
            // Voice index 1 selects the voice named en_joe and is stored under the voicer prefs
            // key.
            Assert.Equal("en_joe", Singleton<LessonManager>.Instance.Voice.voiceName);
            Assert.Equal(1, PlayerPrefs.GetInt(CaltarelConstants.MenuPrefs.VoicerPrefs));
        }
    }

    [Fact]
    public void DownloadAllFetchesEveryLessonsFiles()
    {
        using (var app = new TestApp())
        {
            Open(app);
            app.Tap("DownloadToggle");
            app.Tap("DownloadAllButton");
            app.Run("wait 10");
            Assert.Equal("All lesson files are downloaded.", app.Message);
            // Files from several folders are checked, so the download covers more than the lesson
            // that is open.
            foreach (var f in new[] { "unit1/cat.png", "unit1/cat.ogg", "games/fish.ogg", "unit3/desk.png" })
                Assert.True(File.Exists(Path.Combine(app.DataDir, f)), f);
            // Run again with data kept in memory, over the files on the device: it lets go of the download events.
            Open(app);
            app.Tap("DownloadToggle");
            app.Tap("DownloadAllButton");
            app.Run("wait 10");
            // After the second run, downloadDone holds no handler.
            Assert.Null(DownloadManager.downloadDone);
        }
    }

    [Fact]
    public void DeleteCacheRemovesTheDataFolder()
    {
        using (var app = new TestApp())
        {
            Open(app);
            Assert.True(Directory.Exists(app.DataDir));
            app.Tap("DeleteCacheButton");
            // The whole data directory goes, not only the lesson folders.
            Assert.False(Directory.Exists(app.DataDir));
            Assert.Equal("Downloaded files are deleted.", app.Message);
        }
    }

    [Fact]
    public void SignOutErasesEverythingAndQuits()
    {
        string dir;
        using (var app = new TestApp())
        {
            dir = app.DataDir;
            Open(app);
            // A licence key and a changed volume are stored first, so the restart below can show
            // that sign-out cleared both.
            PlayerPrefs.SetString(CaltarelConstants.LicenceKeyPrefs, "KEY-1");
            app.Run("type MusicSlider 0.2");
            app.Tap("SignOutButton");
            Assert.True(UnityEngine.Player.Quitting);
        }
        using (var app = new TestApp(dataDir: dir))
        {
            Assert.Equal("", Singleton<ApplicationManager>.Instance.licencekey);
            // The music volume is back at 1 and the activation panel is showing, as on a first
            // start.
            Assert.Equal(1f, Singleton<SettingsManager>.Instance.musicVolume);
            Assert.True(app.Has("ActivationPanel(Clone)"));
        }
    }

    [Fact]
    public void CallPanelDialsAndCloses()
    {
        using (var app = new TestApp())
        {
            app.Tap("CallButton");
            app.Tap("CallNowButton");
            Assert.Contains("tel://[+905550000000]", Application.OpenedUrls);
            app.Tap("CallPanel(Clone)/CloseButton");
            Assert.False(app.Has("CallPanel(Clone)"));
        }
    }
}
