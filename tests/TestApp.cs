using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app as the player does, over a fresh data folder, and taps as a user.</summary>
public sealed class TestApp : IDisposable
{
    public readonly App App;
    public readonly string DataDir;

    public TestApp(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool offline = false, string dataDir = null, string serverData = null, bool noMicrophone = false, string server = null, Func<bool> pauseWhen = null, Action atPause = null)
    {
        DataDir = dataDir ?? NewDataDir();
        App = Host.App.Start(new App.Options { Server = server, Platform = platform, Offline = offline, DataDir = DataDir, ServerDataDir = serverData, NoMicrophone = noMicrophone, PauseWhen = pauseWhen, AtPause = atPause });
    }

    /// <summary>A fresh data folder, for a test that starts the app more than once over it.</summary>
    public static string NewDataDir() { return Path.Combine(Path.GetTempPath(), "app-test-" + Guid.NewGuid().ToString("N")); }
    public static T Get<T>(object target, string field) { return Build.Get<T>(target, field); }
    public string Show() { return Commands.Show(); }
    public bool Has(string path) { try { Commands.Find(path); return true; } catch (ArgumentException) { return false; } }
    public GameObject Find(string path) { return Commands.Find(path); }
    public void Run(string command) { Commands.Run(command); }
    public void Tap(string path) { Commands.Run("tap " + path); }
    public string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }
    public string Message { get { return Text("MessagePanel(Clone)/MessageText"); } }
    public const string Key = "TEST-KEY-1";

    /// <summary>
    /// An Active user as a passed licence check leaves one (the licence server always refuses):
    /// what ActivationPanel does with a "KAYDEDILDI,school,level" reply, then its event.
    /// </summary>
    public static void Accept(int school = 101, int level = 1, bool deviceChanged = false)
    {
        PlayerPrefs.SetString(CaltarelConstants.LicenceKeyPrefs, Key);
        PlayerPrefs.SetInt(CaltarelConstants.UserSchoolPrefs, school);
        PlayerPrefs.SetInt(CaltarelConstants.UserLevelPrefs, level);
        var app = Singleton<ApplicationManager>.Instance;
        app.licencekey = Key;
        app.schoolID = school;
        app.gradeLevel = level;
        ActivationPanel.applicationActivated?.Invoke(deviceChanged);
        UnityEngine.Player.Settle();
    }

    /// <summary>Taps the menus, then the lesson's item; for a user with a key, accepts the licence re-check made on the way.</summary>
    public void OpenLesson(params string[] path)
    {
        foreach (var menu in path.Take(path.Length - 1)) Tap(menu);
        Commands.Tap(Find(path.Last()));
        if (!string.IsNullOrEmpty(Singleton<ApplicationManager>.Instance.licencekey)) ActivationManager.activationChecked.Invoke();
        UnityEngine.Player.Settle();
    }

    /// <summary>The progress saved for the lesson open from the menu.</summary>
    public static float Progress { get { var m = MenuManager.Instance; return PlayerPrefs.GetFloat("LessonPercentage:" + m.kategoriid + "_" + m.menuid + "_" + m.altmenuid + "_" + m.enaltmenuid); } }

    public void Dispose()
    {
        App.Dispose();
        UnityEngine.Purchasing.UnityPurchasing.ClearOwnedForTest();
        Assert.Empty(UnityEngine.Player.Exceptions.Select(e => e.ToString()));
    }
}
