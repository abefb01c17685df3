/*
 * Plays the three plane games by dragging cards or tapping boxes, then checks progress, the result
 * bar, the Smile or Sad face, coins and the saved record. Drop reads the card's id from its
 * CevapPrefab and picks among the three Question slots by comparing SoruPrefab ids. Round makes
 * one correct drop for each of the three cards and waits for the next round to load.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The plane games: Game1 ("Match"), Game5 ("Choose") and Game6 ("Drag"), opened from the Games menu.</summary>
public class PlaneGameTests
{
    private static void Open(TestApp app, params string[] menus)
    {
        // Closed only if present, because a test may have activated the user first with
        // TestApp.Accept.
        if (app.Has("ActivationPanel(Clone)")) app.Tap("ActivationPanel(Clone)/CloseButton");
        app.Tap("Games");
        app.OpenLesson(menus);
        app.Run("wait 4");
    }

    /// <summary>Drags card n onto its own picture or onto an open wrong one.</summary>
    private static void Drop(TestApp app, int n, bool right = true)
    {
        // Drop matches cards to slots by their id fields, whatever text they show.
        int id = app.Find("Card" + n).GetComponent<CevapPrefab>().id;
        // For a wrong drop, the target is a slot with another id that is not already marked as a
        // true slot. First throws if no slot fits.
        var slot = Enumerable.Range(1, 3).Select(i => app.Find("Question" + i))
            .First(q => right ? q.GetComponent<SoruPrefab>().id == id : q.GetComponent<SoruPrefab>().id != id && !q.GetComponent<Slote>().isTrueSlot);
        app.Run("drag Card" + n + " " + slot.name);
    }

    private static void Round(TestApp app)
    {
        for (int n = 1; n <= 3; n++) Drop(app, n);
        app.Run("wait 3");
    }

    [Fact]
    public void Game1CountsAWrongDropAndEndsAfterTheLastRound()
    {
        using (var app = new TestApp())
        {
            Open(app, "Match");
            Assert.True(app.Has("Game1Screen(Clone)/Hand"));
            // Progress is 0.5 in the first round and 1 after it, so the game has two rounds.
            Assert.Equal(0.5f, TestApp.Progress);
            Drop(app, 1);
            // The wrong drop comes before card 2's right one, so it is counted in this round.
            Drop(app, 2, false);
            Drop(app, 2);
            Drop(app, 3);
            app.Run("wait 3");
            Assert.False(app.Has("ResultBar"));
            Assert.NotEqual("", app.Text("Card1/Text"));
            Assert.Equal(1f, TestApp.Progress);
            Round(app);
            // Six right drops with one counted mistake give 5/6 ≈ 0.83. Any mistake shows Sad
            // instead of Smile.
            Assert.Contains("BarFill [fill] fill=0.83", app.Show());
            Assert.True(app.Has("Sad") && !app.Has("Smile"));

            app.Tap("ReplayButton");
            app.Run("wait 3");
            // Replay clears the result bar and the replay button and starts again from round one.
            // Two clean rounds then give Smile.
            Assert.False(app.Has("ResultBar") || app.Has("ReplayButton"));
            Round(app);
            Round(app);
            Assert.True(app.Has("Smile"));
            app.Tap("ContinueButton");
            Assert.False(app.Has("Game1Screen(Clone)"));
            Assert.True(app.Has("Match"));
        }
    }

    [Fact]
    public void Game6PerfectScoreGivesTheEffectAndBonusCoins()
    {
        using (var app = new TestApp())
        {
            // The user is made active before the game opens.
            TestApp.Accept();
            Open(app, "More games", "Drag");
            var speech = Singleton<SoundManager>.Instance.speakSoundSource;
            app.Tap("Sound2");
            // Sound2 plays the clip of Card2 on the speech source.
            Assert.Same(app.Find("Card2").GetComponent<CevapPrefab>().ses, speech.lastPlayed);
            Round(app);
            // A word row shows no picture left from the round before.
            foreach (var q in Enumerable.Range(1, 3).Select(i => app.Find("Question" + i).GetComponent<SoruPrefab>()))
                Assert.True(q.yazi.activeSelf == (q.resim.GetComponent<UnityEngine.UI.Image>().sprite == null));
            Round(app);
            Assert.True(app.Has("Smile"));
            // A perfect game plays the effect sound and leaves the coin total at 150.
            Assert.Equal("effectSound", Singleton<SoundManager>.Instance.gameSoundSource.lastPlayed.name);
            Assert.Equal(150, Singleton<CoinManager>.Instance.GetCoin());
            var record = Singleton<DataManager>.Instance.userData.userContent.list.Last();
            // The last saved record must have its bitis field set, not the default DateTime text.
            Assert.NotEqual(default(DateTime).ToString(), record.bitis);
        }
    }

    [Fact]
    public void Game5WrongTapTakesBackAPoint()
    {
        using (var app = new TestApp())
        {
            Open(app, "More games", "Choose");
            var game = UnityEngine.Object.FindObjectOfType<Game5Manager>();
            // Read again on every call, because the right box changes with each question.
            string Right() { return TestApp.Get<GameObject>(game, "trueQuestionbox").name; }
            app.Tap(Right());
            app.Run("wait 2");
            // The first of Box1 to Box3 that is not the right box is tapped as the wrong answer.
            app.Tap(Enumerable.Range(1, 3).Select(i => "Box" + i).First(b => b != Right()));
            for (int i = 0; i < 3; i++)
            {
                app.Tap(Right());
                app.Run("wait 2");
            }
            app.Run("wait 3");
            // Four right taps with one wrong tap leave 3 of 4, so the fill is 0.75 and the face is
            // Sad.
            Assert.Contains("BarFill [fill] fill=0.75", app.Show());
            Assert.True(app.Has("Sad"));
            app.Tap("ContinueButton");
            Assert.False(app.Has("Game5Screen(Clone)"));
        }
    }
}
