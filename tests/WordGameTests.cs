/*
 * Tests the games where word tiles are dragged onto numbered slots, plus the yes/no game, each
 * reached through Games and More games. The slot objects keep the solution in their yazi text, so
 * Answer reads it straight from the scene. Build drags each word onto its matching empty slot. The
 * tests check that a wrong full board keeps the same question text, then check the bar fill, the
 * Sad or Smile result and the coins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WordGameTests
{
    private static void Open(TestApp app, params string[] menus)
    {
        app.Tap("ActivationPanel(Clone)/CloseButton");
        // The menus are tapped directly rather than through OpenLesson, and no licence is
        // accepted, so no re-check is made.
        foreach (var m in new[] { "Games", "More games" }.Concat(menus)) app.Tap(m);
        app.Run("wait 2");
    }

    /// <summary>
    /// Inactive slots are included too, so slot indexes line up with the answer's word order.
    /// </summary>
    private static KellimePrefab[] Slots(TestApp app) { return app.Find("Slots").GetComponentsInChildren<KellimePrefab>(true); }
    private static string[] Answer(TestApp app) { return Slots(app).Select(s => s.yazi.text).ToArray(); }
    private static float Fill(TestApp app) { return app.Find("BarFill").GetComponent<Image>().fillAmount; }

    /// <summary>Drags the answer's words onto the empty slots; with swap, the first two go on each other's slot.</summary>
    private static void Build(TestApp app, bool swap = false)
    {
        var words = Answer(app);
        // Only empty slots are filled; in the stories game the shown words already sit on their
        // slots and are skipped.
        var open = Enumerable.Range(0, words.Length).Where(i => !Slots(app)[i].GetComponent<Slote2>().isFull).ToList();
        // With swap, slots 1 and 2 get each other's word. For the answer The cat runs, Slot1 gets
        // cat and Slot2 gets The, making the board full but wrong.
        foreach (var i in open)
            app.Run("drag Word:" + words[swap && i < 2 ? 1 - i : i] + " Slot" + (i + 1));
    }

    [Fact]
    public void Game4WrongFullBoardCostsAPointThenReplayScoresAll()
    {
        using (var app = new TestApp())
        {
            Open(app, "Build");
            // There are more tiles than answer words, so wrong words are on offer, and a Hand
            // object is present.
            Assert.True(app.Has("Hand") && app.Find("Words").transform.childCount > Answer(app).Length);
            Build(app);
            app.Run("wait 2");
            var question = app.Text("Question");
            Build(app, swap: true);
            Assert.Equal(question, app.Text("Question"));
            // After the wrong board, the question stays and Slot1 and Slot2 are no longer found.
            // The two misplaced words are dragged back to Words before the board is built again.
            Assert.False(app.Has("Slot1") || app.Has("Slot2"));
            app.Run("drag Word:" + Answer(app)[0] + " Words");
            app.Run("drag Word:" + Answer(app)[1] + " Words");
            Build(app);
            app.Run("wait 4");
            Assert.True(app.Has("Sad") && app.Has("ReplayButton"));
            // 0.5 is one of two questions counted right; the second lost its point to the wrong
            // board.
            Assert.Equal(0.5f, Fill(app), 3);
            app.Tap("ReplayButton");
            // After Replay, two clean builds must fill the bar completely.
            for (int q = 0; q < 2; q++) { Build(app); app.Run("wait 3"); }
            Assert.True(app.Has("Smile"));
            Assert.Equal(1f, Fill(app), 3);
            app.Tap("ContinueButton");
            Assert.False(app.Has("Game4Screen(Clone)"));
        }
    }

    [Fact]
    public void StoriesGame4BlanksAtMostThreeWordsAndEndsTheHintAfterThem()
    {
        using (var app = new TestApp())
        {
            Open(app, "Story words");
            Assert.False(app.Has("Question"));
            for (int q = 0; q < 2; q++)
            {
                var slots = Slots(app);
                // Each story question hides exactly three words and offers only those three tiles.
                // Every word still shown must sit on its true slot.
                Assert.Equal(3, slots.Count(s => !s.yazi.enabled));
                Assert.All(slots.Where(s => s.yazi.enabled), s => Assert.True(s.GetComponent<Slote2>().isTrueSlot));
                Assert.Equal(3, app.Find("Words").transform.childCount);
                Build(app);
                app.Run("wait 3");
                // A hint key built from the licence key prefix must be stored once the question is
                // done.
                Assert.True(PlayerPrefs.HasKey(CaltarelConstants.LicenceKeyPrefs + "elyardim_oyun4"));
            }
            Assert.True(app.Has("Smile"));
        }
    }

    [Fact]
    public void Game8WrongYesNoCostsAPointAndTilesAlsoAnswerForAnActiveUser()
    {
        using (var app = new TestApp())
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            TestApp.Accept();
            app.OpenLesson("Games", "More games", "RightArrow2", "Yes or no");
            app.Run("wait 2");
            // The first slot's text, Yes or No, names the button to tap.
            app.Tap(Answer(app)[0] + "Button");
            app.Run("wait 2");
            var question = app.Text("Question");
            // The opposite button is tapped on the second question, and the question must stay.
            // Building the slots then answers it.
            app.Tap((Answer(app)[0] == "Yes" ? "No" : "Yes") + "Button");
            Assert.Equal(question, app.Text("Question"));
            Build(app);
            app.Run("wait 4");
            Assert.True(app.Has("Sad"));
            // 0.5 is one of two questions counted right after the wrong yes/no tap.
            Assert.Equal(0.5f, Fill(app), 3);
            Assert.Equal(50, Singleton<CoinManager>.Instance.GetCoin());
            Assert.NotEqual(default(System.DateTime).ToString(), Singleton<DataManager>.Instance.userData.userContent.list.Last().bitis);
        }
    }
}
