/*
 * Covers the multiple-choice test screen, the PDF book and a Plus lesson, each opened from the
 * More menu after the activation panel is closed. The test helpers read TestManager's live state:
 * Right takes the static counter of the question shown, maps it through rastgeleListe onto
 * ContentList and returns that entry's cevap. So Right and Wrong must be called while the intended
 * question is on screen. Checks use the QuestionId localization parameter, the option sprite names
 * option, selected and true, and the true, false and empty counts shown after Check.
 */
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestPdfPlusTests
{
    /// <summary>
    /// With active set, Accept makes the player an Active user before More is tapped; otherwise no
    /// licence is accepted.
    /// </summary>
    private static void More(TestApp app, bool active = false)
    {
        app.Tap("ActivationPanel(Clone)/CloseButton");
        if (active) TestApp.Accept();
        app.Tap("More");
    }

    /// <summary>
    /// OpenLesson's licence re-check runs only when Accept has stored a key, so active also decides
    /// whether that step happens.
    /// </summary>
    private static TestManager OpenTest(TestApp app, bool active = false)
    {
        More(app, active);
        app.OpenLesson("Test");
        return app.Find("TestScreen(Clone)").GetComponent<TestManager>();
    }

    private static string Right(TestManager test) { return test.ContentList[test.rastgeleListe[TestManager.counter]].cevap; }
    /// <summary>
    /// Returns B when the right answer is A, and A otherwise, so it needs every question to have at
    /// least options A and B.
    /// </summary>
    private static string Wrong(TestManager test) { return Right(test) == "A" ? "B" : "A"; }
    private static string Sprite(TestApp app, string path) { return app.Find(path).GetComponent<Image>().sprite.name; }

    [Fact]
    public void TestIsAnsweredCheckedReviewedRestartedAndLeft()
    {
        using (var app = new TestApp())
        {
            var test = OpenTest(app);
            Assert.Equal("1", LocalizationManager.GetTranslationParameter("QuestionId"));
            Assert.False(app.Has("BackQuestionButton"));
            // Question 1 is answered right, then a wrong option is picked on question 2 before
            // going back; question 1's selection must survive.
            var right = Right(test);
            app.Tap("Option" + right);
            Assert.Equal("selected", Sprite(app, "Option" + right));
            app.Tap("NextQuestionButton");
            Assert.Equal("2", LocalizationManager.GetTranslationParameter("QuestionId"));
            var wrong = Wrong(test);
            app.Tap("Option" + wrong);
            app.Tap("BackQuestionButton");
            Assert.False(app.Has("BackQuestionButton"));
            Assert.Equal("selected", Sprite(app, "Option" + right));
            // From question 1, nine Next taps reach question 10. The check button must be absent
            // on questions 1 to 9, and Next must be absent on the last.
            for (int i = 0; i < 9; i++)
            {
                Assert.False(app.Has("CheckButton"));
                app.Tap("NextQuestionButton");
            }
            Assert.False(app.Has("NextQuestionButton"));
            app.Tap("CheckButton");
            // One right, one wrong and eight unanswered out of ten, so question 2's wrong choice
            // was kept after going back.
            Assert.Equal(new[] { "1", "1", "8" }, new[] { "TrueText", "FalseText", "EmptyText" }.Select(app.Text));
            Assert.False(app.Has("QuestionsPanel"));

            app.Tap("ReviewButton");
            Assert.True(app.Has("RestartButton") && app.Has("TrueSample"));
            // In review, question 2 still shows the earlier wrong choice as selected and the right
            // option with the true sprite, even after it is tapped.
            app.Tap("NextQuestionButton");
            app.Tap("Option" + Right(test));
            Assert.Equal("selected", Sprite(app, "Option" + wrong));
            Assert.Equal("true", Sprite(app, "Option" + Right(test)));

            // Restart returns to question 1 with every option back on the plain option sprite.
            app.Tap("RestartButton");
            Assert.Equal("1", LocalizationManager.GetTranslationParameter("QuestionId"));
            Assert.False(app.Has("RestartButton") || app.Has("BackQuestionButton"));
            Assert.All(test.options, o => Assert.Equal("option", o.GetComponent<Image>().sprite.name));
            app.Tap("TestScreen(Clone)/HomeButton");
            Assert.False(app.Has("TestScreen(Clone)"));
            // Leaving through Home clears the QuestionId parameter.
            Assert.Null(LocalizationManager.GetTranslationParameter("QuestionId"));
        }
    }

    [Fact]
    public void ActiveUserIsPaidTheScoreOnceAndTheBonusAtEveryPerfectCheck()
    {
        using (var app = new TestApp())
        {
            var test = OpenTest(app, true);
            for (int round = 0; round < 2; round++)
            {
                for (int i = 0; i < 10; i++)
                {
                    app.Tap("Option" + Right(test));
                    // Next is tapped only after the first nine answers, because the tenth question
                    // has no Next button.
                    if (i < 9) app.Tap("NextQuestionButton");
                }
                app.Tap("CheckButton");
                Assert.Equal("10", app.Text("TrueText"));
                // The expected totals, 150 then 200, rise only by 50 at the second perfect check.
                Assert.Equal(150 + 50 * round, Singleton<CoinManager>.Instance.GetCoin());
                app.Tap("ReviewButton");
                app.Tap("RestartButton");
            }
        }
    }

    [Fact]
    public void TestAsksTwentyQuestionsFromDersidThree()
    {
        // On a copy of the server data, the infos entry with kalip 17 is moved from ders_id 1 to
        // 3. test.json is replaced with twenty identical two-option questions whose answer is B.
        var dir = StartupTests.CopyServerData();
        var infos = Path.Combine(dir, "infos.json");
        File.WriteAllText(infos, File.ReadAllText(infos).Replace("\"ders_id\":1,\"kalip\":17", "\"ders_id\":3,\"kalip\":17"));
        File.WriteAllText(Path.Combine(dir, "test.json"), "[" + string.Join(",", Enumerable.Repeat("{\"ders_id\":3,\"resim\":\"pen\",\"cevap\":\"B\",\"seceneksayisi\":2}", 20)) + "]");
        using (var app = new TestApp(serverData: dir))
        {
            OpenTest(app);
            // With seceneksayisi at 2, no OptionC is shown.
            Assert.False(app.Has("OptionC"));
            for (int i = 0; i < 19; i++)
            {
                Assert.False(app.Has("CheckButton"));
                app.Tap("NextQuestionButton");
            }
            Assert.Equal("20", LocalizationManager.GetTranslationParameter("QuestionId"));
            app.Tap("OptionB");
            app.Tap("CheckButton");
            // Only question 20 is answered, and answered right, giving 1 true, 0 false and 19
            // empty.
            Assert.Equal(new[] { "1", "0", "19" }, new[] { "TrueText", "FalseText", "EmptyText" }.Select(app.Text));
        }
    }

    [Fact]
    public void PdfOpensInPortraitSharesAndGoesHome()
    {
        using (var app = new TestApp())
        {
            More(app, true);
            // The book is opened twice. Each visit must show the same URL, switch to portrait,
            // share it and return to landscape on Home.
            for (int i = 0; i < 2; i++)
            {
                app.OpenLesson("Book");
                var url = CaltarelConstants.dataLink + "/pdf/lesson1.pdf";
                Assert.Contains("pdf=" + url, app.Show());
                Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
                app.Tap("ShareButton");
                // The shared text is the title, the PDF link and an empty last field, separated by
                // bars.
                Assert.Equal("CaltarelKids English|" + url + "|", NativeShare.LastShared);
                app.Tap("PdfScreen(Clone)/HomeButton");
                Assert.False(app.Has("PdfScreen(Clone)"));
                Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
                // The coin total is still 10 after the second visit, so reopening the book adds
                // nothing.
                Assert.Equal(10, Singleton<CoinManager>.Instance.GetCoin());
            }
        }
    }

    [Fact]
    public void PlusLessonStartsAndGoesHome()
    {
        using (var app = new TestApp())
        {
            More(app);
            app.Tap("Plus");
            app.Tap("Plus A");
            var plus = app.Find("PlusScreen(Clone)").GetComponent<PlusManager>();
            // Plus A holds two content items, and its start panel is dismissed only after a
            // one-second wait.
            Assert.Equal(2, plus.ContentList.Count);
            Assert.Equal("Spell the words.", app.Text("StartText"));
            app.Run("wait 1");
            app.Tap("LetStartsButton");
            Assert.False(app.Has("StartPanel"));
            app.Tap("ObjectHomeButton");
            Assert.False(app.Has("PlusScreen(Clone)"));
        }
    }
}
