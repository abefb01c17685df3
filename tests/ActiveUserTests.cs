/*
 * Checks what changes once a user becomes active or subscribed: user type, school and grade, data
 * synced with the lesson server, coins and checks after lessons, menu progress and locks, the
 * session sent on quit, and purchases. Tests ask the lesson server directly through Post to see
 * what the app stored there, and read the app's state through its singletons and the test app's
 * Find, Has and Text.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The licence server always refuses and the store answers unpaid, so these tests begin behind
/// those checks: they raise the acceptance themselves, or mark the product owned in the store.
/// </summary>
public class ActiveUserTests
{
    /// <summary>
    /// Posts a form straight to the lesson server, not through the app: empty LanguageField, the
    /// test key and the given UserDataField. GetUserContent.php answers the content stored for the
    /// key, or {"list":[]} when none, and AddUserContent.php replaces it; .Result blocks until the
    /// reply.
    /// </summary>
    private static string Post(TestApp app, string endpoint, string userData = "")
    {
        using (var http = new HttpClient())
            return http.PostAsync(app.App.Server.Url + "/App/AppPhp/" + endpoint, new FormUrlEncodedContent(new Dictionary<string, string> { { "LanguageField", "" }, { "LicenceKeyField", TestApp.Key }, { "UserDataField", userData } })).Result.Content.ReadAsStringAsync().Result;
    }


    [Fact]
    public void FirstActivationMakesTheUserActiveAndSyncsNewData()
    {
        using (var app = new TestApp())
        {
            // Content is stored on the server before the first acceptance; the closing reply of
            // {"list":[]} shows activation overwrote it with the new user's empty data.
            Post(app, "AddUserContent.php", "{\"list\":[{\"kategori_id\":1,\"menu_id\":1,\"sure\":30}]}");
            // The first argument becomes schoolID, as checked below; the second is the grade
            // level, which GradeLevelOpensItemsUpToIt varies.
            TestApp.Accept(101, 2);
            var manager = Singleton<ApplicationManager>.Instance;
            Assert.Equal(CaltarelConstants.UserType.Active, manager.userType);
            Assert.Equal(101, manager.schoolID);
            Assert.False(app.Has("ActivationPanel(Clone)") || app.Has("ActivateButton") || app.Has("HiddenActivationButton"));
            Assert.Equal("0", app.Text("CoinText"));
            Assert.Equal(TestApp.Key, Singleton<DataManager>.Instance.userData.userId);
            Assert.Contains(TestApp.Key, PlayerPrefs.GetString(CaltarelConstants.UserDataPrefs));
            Assert.Equal("{\"list\":[]}", Post(app, "GetUserContent.php"));
        }
    }

    [Fact]
    public void ChangedDeviceTakesTheUsersContentFromTheServer()
    {
        using (var app = new TestApp())
        {
            TestApp.Accept(101, 2);
            Post(app, "AddUserContent.php", "{\"list\":[{\"kategori_id\":1,\"menu_id\":1,\"sure\":30}]}");
            // Accepting again with deviceChanged makes the app take the content stored after the
            // first acceptance, so the local list holds its one entry, sure 30.
            TestApp.Accept(101, 2, deviceChanged: true);
            var list = Singleton<DataManager>.Instance.userData.userContent.list;
            Assert.Equal(30, Assert.Single(list).sure);
        }
    }

    [Fact]
    public void SavedKeyAcceptedAtStartLoadsTheUsersData()
    {
        var dir = TestApp.NewDataDir();
        // The first TestApp on dir accepts the key so it is saved for the second start.
        using (new TestApp(dataDir: dir)) TestApp.Accept(101, 3);
        // True once an ApplicationManager method is subscribed to activationChecked.
        Func<bool> checking = () => ActivationManager.activationChecked != null && ActivationManager.activationChecked.GetInvocationList().Any(d => d.Target is ApplicationManager);
        // At that pause the school and level are written and the event raised by hand, giving the
        // acceptance the refusing server never does.
        using (var app = new TestApp(dataDir: dir, pauseWhen: checking, atPause: () =>
        {
            PlayerPrefs.SetInt(CaltarelConstants.UserSchoolPrefs, 101);
            PlayerPrefs.SetInt(CaltarelConstants.UserLevelPrefs, 3);
            ActivationManager.activationChecked.Invoke();
        }))
        {
            var manager = Singleton<ApplicationManager>.Instance;
            Assert.Equal(CaltarelConstants.UserType.Active, manager.userType);
            Assert.Equal(3, manager.gradeLevel);
            Assert.Equal(TestApp.Key, Singleton<DataManager>.Instance.userData.userId);
            Assert.True(app.Has("CoinDisplay"));
            Assert.False(app.Has("MessagePanel(Clone)") || app.Has("ActivateButton"));
        }
    }

    /// <summary>Opens a lesson, accepting the key check it makes on the way, and plays it to the end.</summary>
    private static void FinishLesson(TestApp app, string name)
    {
        app.OpenLesson(name);
        app.Run("wait 1");
        if (app.Has("LetStartsButton")) app.Tap("LetStartsButton");
        // At most 20 taps on ListenOrNextButton, stopping as soon as EndButton appears, so a
        // lesson that never shows it cannot loop forever.
        for (int i = 0; i < 20 && !app.Has("EndButton"); i++) app.Tap("ListenOrNextButton");
        app.Tap("EndButton");
        app.Run("wait 4");
    }

    [Fact]
    public void FinishedLessonIsRecordedWithFallingCoinsAndACheck()
    {
        using (var app = new TestApp())
        {
            TestApp.Accept(101, 1);
            app.Tap("Words");
            FinishLesson(app, "Colours");
            Assert.Equal(100, Singleton<CoinManager>.Instance.GetCoin());
            Assert.True(app.Has("Colours/Check"));
            // Asking the server directly shows the finish reached it with menu_id 2.
            Assert.Contains("\"menu_id\":2", Post(app, "GetUserContent.php"));
            FinishLesson(app, "Colours");
            Assert.Equal(180, Singleton<CoinManager>.Instance.GetCoin());
            // The second finish added 80 (100 to 180); writing 5 under this lesson's PlayerPrefs
            // key cuts the third reward to 10 (180 to 190).
            PlayerPrefs.SetInt(CaltarelConstants.LicenceKeyPrefs + "Lesson:1_2_0_0", 5);
            FinishLesson(app, "Colours");
            Assert.Equal(190, Singleton<CoinManager>.Instance.GetCoin());
            // Each finish adds its own record, even for the same lesson: three finishes, three
            // entries.
            Assert.Equal(3, Singleton<DataManager>.Instance.userData.userContent.list.Count);
        }
    }

    [Fact]
    public void MenuProgressCountsFinishedLessonsOnce()
    {
        using (var app = new TestApp())
        {
            TestApp.Accept(101, 1);
            app.Tap("Words");
            app.Tap("Animals");
            app.Tap("Pets");
            FinishLesson(app, "My pets");
            FinishLesson(app, "My pets");
            app.Tap("BackButton3");
            // %50 after finishing My pets twice shows the repeat was not counted again; the check
            // appears only after Is it a cat? is finished too.
            Assert.Equal("%50", app.Text("Pets/Percent"));
            Assert.False(app.Has("Pets/Check"));
            app.Tap("Pets");
            FinishLesson(app, "Is it a cat?");
            app.Tap("BackButton3");
            Assert.True(app.Has("Pets/Check"));
        }
    }

    [Fact]
    public void ProgressStaysWithItsLessonWhenTheIdsRunTogether()
    {
        // Extra becomes (1, 61) and The dog (1, 6, 10): the same digits in a row.
        var dir = StartupTests.CopyServerData();
        // The trailing comma in each search string keeps the replace from touching longer ids such
        // as 110, and only the copied data is changed.
        foreach (var (file, from, to) in new[] { ("menus1.json", "\"menu_id\":11,", "\"menu_id\":61,"), ("menus2.json", "\"menu_id\":6,\"alt_menu_id\":2,", "\"menu_id\":6,\"alt_menu_id\":10,") })
            File.WriteAllText(Path.Combine(dir, file), File.ReadAllText(Path.Combine(dir, file)).Replace(from, to));
        using (var app = new TestApp(serverData: dir))
        {
            TestApp.Accept(101, 1);
            app.Tap("Words");
            FinishLesson(app, "Extra");
            app.Tap("Stories");
            // %0 shows Extra's finish was not credited to The dog.
            Assert.Equal("%0", app.Text("The dog/Percent"));
        }
    }

    [Fact]
    public void GradeLevelOpensItemsUpToIt()
    {
        using (var app = new TestApp())
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            TestApp.Accept(101, 0);
            app.Tap("Words");
            // At level 0 Extra is locked (kilitli 1); accepting at level 1 and reopening Words
            // unlocks it (0).
            Assert.Equal(1, app.Find("Extra").GetComponent<MenuButton>().kilitli);
            app.Tap("BackButton1");
            TestApp.Accept(101, 1);
            app.Tap("Words");
            Assert.Equal(0, app.Find("Extra").GetComponent<MenuButton>().kilitli);
        }
    }

    [Fact]
    public void AfterLessonRuleLocksWhatFollowsAnUnfinishedLesson()
    {
        using (var app = new TestApp())
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            TestApp.Accept(102, 1);
            app.Tap("Words");
            // With school 102, Hello is open, Colours after it is locked while Hello is
            // unfinished, and the Words category itself stays open.
            Assert.Equal(0, app.Find("Hello").GetComponent<MenuButton>().kilitli);
            Assert.Equal(1, app.Find("Colours").GetComponent<MenuButton>().kilitli);
            Assert.Equal(0, app.Find("Words").GetComponent<MenuButton>().kilitli);
        }
    }

    [Fact]
    public void SessionIsSentOnQuit()
    {
        using (var app = new TestApp())
        {
            TestApp.Accept(101, 2);
            app.Tap("ExitButton");
            // Polls Player.Busy every 20 ms for at most 100 rounds (2 seconds) so the session sent
            // on quit can arrive before the server is read; exactly one session with "sure" is
            // expected.
            for (int i = 0; i < 100 && UnityEngine.Player.Busy; i++) System.Threading.Thread.Sleep(20);
            Assert.Contains("\"sure\"", Assert.Single(app.App.Server.Sessions(TestApp.Key)));
        }
    }

    [Fact]
    public void AcceptedPurchaseMakesTheUserSubscribedAndOpensEverything()
    {
        using (var app = new TestApp(RuntimePlatform.Android))
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            // With the product owned in the store, tapping BuyButton then AgreeButton is enough to
            // make the user Subs and unlock Extra without any grade level.
            UnityPurchasing.MarkOwnedForTest(CaltarelConstants.iapAndroidName);
            app.Tap("BuyButton");
            app.Tap("AgreeButton");
            Assert.Equal(CaltarelConstants.UserType.Subs, Singleton<ApplicationManager>.Instance.userType);
            Assert.False(app.Has("BuyButton") || app.Has("ActivateButton"));
            app.Tap("Words");
            Assert.Equal(0, app.Find("Extra").GetComponent<MenuButton>().kilitli);
        }
    }

    [Fact]
    public void ReceiptAtStartMakesTheUserSubscribed()
    {
        // Marked before the TestApp starts, so the owned product is already there when the app
        // checks at start-up.
        UnityPurchasing.MarkOwnedForTest(CaltarelConstants.iapAndroidName);
        using (var app = new TestApp(RuntimePlatform.Android))
        {
            Assert.Equal(CaltarelConstants.UserType.Subs, Singleton<ApplicationManager>.Instance.userType);
            Assert.False(app.Has("ActivationPanel(Clone)") || app.Has("BuyButton"));
        }
    }
}
