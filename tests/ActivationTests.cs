/*
 * Drives the activation panel and checks what the user sees and what is kept when a key is
 * refused, cannot be sent, is blank or has no device id, and how the panel opens. The shown lesson
 * server answers LISANSYOK to Register.php and Control.php, so no key here is accepted.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActivationTests
{
    /// <summary>
    /// Saves the key through a short-lived TestApp on the given directory, so a later TestApp on
    /// the same directory starts with it already stored.
    /// </summary>
    private static void SaveKey(string dataDir, string key)
    {
        using (new TestApp(dataDir: dataDir)) PlayerPrefs.SetString(CaltarelConstants.LicenceKeyPrefs, key);
    }

    [Fact]
    public void PastedKeyIsRefusedAndInputsUnlock()
    {
        using (var app = new TestApp())
        {
            // The clipboard is filled before the tap so PasteButton has a key to copy into
            // KeyInput.
            GUIUtility.systemCopyBuffer = "ABCD-1234-EFGH";
            app.Tap("PasteButton");
            Assert.Equal("ABCD-1234-EFGH", app.Find("KeyInput").GetComponent<InputField>().text);
            app.Tap("ActivateKeyButton");
            Assert.Equal("The licence key does not match.", app.Text("ActivationText"));
            Assert.True(app.Find("ActivateKeyButton").GetComponent<Button>().interactable);
            Assert.True(app.Find("KeyInput").GetComponent<InputField>().interactable);
            Assert.Equal(CaltarelConstants.UserType.Passive, Singleton<ApplicationManager>.Instance.userType);
            Assert.False(PlayerPrefs.HasKey(CaltarelConstants.LicenceKeyPrefs));
        }
    }

    [Fact]
    public void WithTheServerGoneActivationShowsTheConnectionError()
    {
        using (var app = new TestApp())
        {
            // With the server stopped the request cannot connect, so the connection-error text
            // shows instead of the refusal.
            app.App.Server.Stop();
            app.Run("type KeyInput ABCD-1234-EFGH");
            app.Tap("ActivateKeyButton");
            Assert.Equal("Connection error. Please try again.", app.Text("ActivationText"));
            Assert.True(app.Find("ActivateKeyButton").GetComponent<Button>().interactable);
        }
    }

    [Fact]
    public void BlankKeySendsNothing()
    {
        using (var app = new TestApp())
        {
            // The key typed here is only spaces; the empty status text and still-enabled button
            // show it is taken as blank.
            app.Run("type KeyInput    ");
            app.Tap("ActivateKeyButton");
            Assert.Equal("", app.Text("ActivationText"));
            Assert.True(app.Find("ActivateKeyButton").GetComponent<Button>().interactable);
        }
    }

    [Fact]
    public void WithoutDeviceIdThePanelClosesAndTheAppMayExit()
    {
        using (var app = new TestApp(RuntimePlatform.Android))
        {
            // On Android the device id is not read here, so activating closes the panel, shows
            // that message and sets isExitApp.
            app.Run("type KeyInput ABCD-1234");
            app.Tap("ActivateKeyButton");
            Assert.False(app.Has("ActivationPanel(Clone)"));
            Assert.Equal("The device id could not be read.", app.Message);
            Assert.True(Singleton<ApplicationManager>.Instance.isExitApp);
        }
    }

    [Fact]
    public void HoldingTheHiddenButtonOverThreeSecondsOpensThePanel()
    {
        using (var app = new TestApp())
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            // A 2-second hold leaves the panel closed and a 4-second one opens it, so the
            // threshold lies between them.
            app.Run("hold HiddenActivationButton 2");
            Assert.False(app.Has("ActivationPanel(Clone)"));
            app.Run("hold HiddenActivationButton 4");
            Assert.True(app.Has("ActivationPanel(Clone)"));
        }
    }

    [Fact]
    public void SavedKeyIsCheckedAtStartAndRefused()
    {
        var dir = TestApp.NewDataDir();
        SaveKey(dir, "ABCD-1234-EFGH");
        using (var app = new TestApp(dataDir: dir))
        {
            Assert.Equal("This licence key is not valid.", app.Message);
            Assert.Equal(CaltarelConstants.UserType.Passive, Singleton<ApplicationManager>.Instance.userType);
            Assert.True(app.Has("ActivateButton") && app.Has("HiddenActivationButton"));
            Assert.False(app.Has("ActivationPanel(Clone)"));
        }
    }
}
