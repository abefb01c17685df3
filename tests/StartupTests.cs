/*
 * Checks start-up behaviour for each platform and network state: which buttons and panels show,
 * the message panel, right-to-left text, the update panel and quitting. CopyServerData gives each
 * test that changes server data its own copy in a fresh temp folder, and other test classes use it
 * too.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void MessagePanelIsReusedAndDestroyed()
    {
        using (var app = new TestApp())
        {
            var messages = Singleton<MessageManager>.Instance;
            messages.ShowMessage("first");
            // Two messages in a row must reuse one panel: after a step there is exactly one
            // MessagePanel, and it shows the second text.
            messages.ShowMessage("second");
            UnityEngine.Player.Step();
            Assert.Single(GameObject.FindRoots().SelectMany(r => r.GetComponentsInChildren<MessagePanel>()));
            Assert.Equal("second", app.Message);
            messages.HideMessagePanel();
            // Hiding takes effect after one step, and then the panel object is gone.
            UnityEngine.Player.Step();
            Assert.False(app.Has("MessagePanel(Clone)"));
            Assert.False(messages.isMessagePanelOpen());
        }
    }

    [Fact]
    public void FirstStartOnLinuxShowsCategoriesAndOpensActivation()
    {
        // The default TestApp stands for a first start on Linux: a passive user with the
        // activation panel, and no store buttons.
        using (var app = new TestApp())
        {
            var screen = app.Show();
            foreach (var name in new[] { "Words", "Games", "More" }) Assert.Contains(name + " [category", screen);
            Assert.Equal(CaltarelConstants.UserType.Passive, Singleton<ApplicationManager>.Instance.userType);
            Assert.True(app.Has("ActivateButton") && app.Has("HiddenActivationButton"));
            Assert.False(app.Has("BuyButton") || app.Has("RestoreButton"));
            Assert.True(app.Has("ActivationPanel(Clone)"));
            Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
        }
    }

    [Fact]
    public void LanguageChangeTurnsOnlyArabicRightToLeftAndMovesTheFilesFolder()
    {
        using (new TestApp())
        {
            var language = Singleton<LanguageManager>.Instance;
            // In English, the text comes back unchanged.
            Assert.Equal("ab\ncd", language.CheckRTL("ab\ncd"));
            language.caltarelLanguage = CaltarelConstants.CaltarelLanguage.Arabic;
            // In Arabic, each line is reversed on its own, so "ab\ncd" becomes "ba\ndc". Null is
            // passed through as null.
            Assert.Equal("ba\ndc", language.CheckRTL("ab\ncd"));
            Assert.Null(language.CheckRTL(null));
            // The language also moves the files location, here to an Arabic path.
            Assert.EndsWith("/App/Arabic/Files", CaltarelConstants.dataLink);
            language.caltarelLanguage = CaltarelConstants.CaltarelLanguage.English;
        }
    }

    [Fact]
    public void IPhoneShowsBuyAndRestoreWithoutActivationPanel()
    {
        using (var app = new TestApp(RuntimePlatform.IPhonePlayer))
        {
            // On iPhone, buying and restoring are offered, and there is no activation button or
            // panel.
            Assert.True(app.Has("BuyButton") && app.Has("RestoreButton"));
            Assert.False(app.Has("ActivateButton") || app.Has("ActivationPanel(Clone)"));
        }
    }

    [Fact]
    public void AndroidShowsBuyAndActivateAndOpensActivation()
    {
        using (var app = new TestApp(RuntimePlatform.Android))
        {
            // On Android, buying and activation are offered and the activation panel opens, but
            // there is no restore button.
            Assert.True(app.Has("BuyButton") && app.Has("ActivateButton") && app.Has("ActivationPanel(Clone)"));
            Assert.False(app.Has("RestoreButton"));
        }
    }

    [Fact]
    public void OfflineSaysNoInternet()
    {
        using (var app = new TestApp(offline: true))
        {
            Assert.Equal("No internet connection.", app.Message);
            // With no connection, the menus never load, so no Words category exists.
            Assert.False(app.Has("Words"));
        }
    }

    [Fact]
    public void ServerDownSaysMenuError()
    {
        // Points the app at a local port where no server answers, so the menu fetch fails.
        using (var app = new TestApp(server: "http://127.0.0.1:9"))
        {
            Assert.Equal("The menus could not be loaded. Please try again.", app.Message);
        }
    }

    [Theory]
    [InlineData("1.0.1")]
    [InlineData("1.1")]
    public void NewerVersionOnServerShowsUpdatePanelThatCloses(string version)
    {
        var dir = CopyServerData();
        var configs = Path.Combine(dir, "configs.json");
        // Replaces the remote UpdateNumber of "1.0.0" with a newer version. Both "1.0.1" and the
        // shorter "1.1" must count as newer. If the exact text is not found, the file stays
        // unchanged.
        File.WriteAllText(configs, File.ReadAllText(configs).Replace("\"UpdateNumber\",\"remote_value\":\"1.0.0\"", "\"UpdateNumber\",\"remote_value\":\"" + version + "\""));
        using (var app = new TestApp(serverData: dir))
        {
            Assert.True(app.Has("UpdatePanel(Clone)"));
            // Declining the update closes the panel.
            app.Tap("UpdatePanel(Clone)/NoDownloadButton");
            Assert.False(app.Has("UpdatePanel(Clone)"));
        }
    }

    [Fact]
    public void ExitButtonQuits()
    {
        using (var app = new TestApp())
        {
            app.Tap("ExitButton");
            Assert.True(UnityEngine.Player.Quitting);
        }
    }

    /// <summary>
    /// Copies every file under the data folder next to the test binaries into a new temp folder
    /// named with a fresh GUID. Relative paths are kept, and directories are created as needed.
    /// Callers can then edit their copy without touching the source or other tests' copies.
    /// </summary>
    public static string CopyServerData()
    {
        var from = Path.Combine(System.AppContext.BaseDirectory, "data");
        var to = Path.Combine(Path.GetTempPath(), "server-data-" + System.Guid.NewGuid().ToString("N"));
        foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // GetRelativePath keeps each file's subfolder, for example Files/unit1, under the new
            // root.
            var target = Path.Combine(to, Path.GetRelativePath(from, f));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(f, target);
        }
        return to;
    }
}
