/*
 * Drives three tap-to-answer mini-games from start to finish through a TestApp, tapping UI objects
 * by path and checking the scene, the result bar, the coin total and saved progress. Open closes
 * the activation panel, makes the player an Active user and walks the menus to the game. Each test
 * reads the board's sprite name or answer texts to find which tap is right, and it makes at most
 * one mistake on purpose. The expected bar fill is the share of answers counted right, and Replay
 * must reset the screen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TapGameTests
{
    /// <summary>
    /// Accept stores a licence key, so OpenLesson also runs the licence re-check it makes only when
    /// a key is present. The one-second wait gives the game screen time before the first tap.
    /// </summary>
    private static void Open(TestApp app, params string[] menus)
    {
        app.Tap("ActivationPanel(Clone)/CloseButton");
        TestApp.Accept();
        app.OpenLesson(menus);
        app.Run("wait 1");
    }

    private static Image Image(TestApp app, string path) { return app.Find(path).GetComponent<Image>(); }
    private static int Coins { get { return Singleton<CoinManager>.Instance.GetCoin(); } }

    /// <summary>The answer letter whose text names the board's picture, and another one.</summary>
    private static string Answer(TestApp app, bool right)
    {
        // Compares each answer's text with the board sprite's name. With right=true it returns the
        // first of A, B, C that matches, and otherwise the first that does not. First throws if no
        // letter fits, for example when all three texts match.
        return "ABC".Select(c => c.ToString()).First(l => (app.Text("Answer" + l + "/Text") == Image(app, "BoardPicture").sprite.name) == right);
    }

    /// <summary>
    /// Whichever of the three teacher objects is present; First throws if none is found.
    /// </summary>
    private static Transform Teacher(TestApp app) { return app.Find(new[] { "Teacher1", "Teacher2", "Teacher3" }.First(app.Has)).transform; }

    [Fact]
    public void Game2WordsAreTappedInOrderToTheEndAndReplayed()
    {
        using (var app = new TestApp())
        {
            Open(app, "Games", "Sentences");
            for (int s = 0; s < 2; s++)
            {
                // The crab's picture picks the sentence, and each word is then tapped by its own
                // text as the object path.
                var words = (Image(app, "CrabPicture").sprite.name == "bird" ? "The bird can fly" : "The fish can swim").Split(' ');
                for (int i = 0; i < words.Length; i++)
                {
                    app.Tap(words[i]);
                    // Only on the first word of the first sentence, the third word is tapped out
                    // of turn. The sentence text keeps just " The" and the word stays on the
                    // board, so the early tap is refused.
                    if (s > 0 || i > 0) continue;
                    app.Tap(words[2]);
                    Assert.Equal(" The", app.Text("SentenceText"));
                    Assert.True(app.Has(words[2]));
                }
                app.Run("wait 3");
            }
            Assert.True(app.Has("Sad") && app.Has("ReplayButton") && app.Has("ContinueButton"));
            // 0.875 is 7/8: the two sentences give eight words, and the one out-of-order tap
            // counts against the score.
            Assert.Equal(0.875f, Image(app, "BarFill").fillAmount, 3);
            Assert.Equal(80, Coins);
            app.Tap("ReplayButton");
            Assert.False(app.Has("Sad") || app.Has("ResultBar") || app.Has("ReplayButton"));
            // Replay must zero the game's own bar and bring the first sentence's words back.
            Assert.Equal(0f, app.Find("Game2Screen(Clone)").GetComponent<Game2Manager>().barFill.fillAmount);
            Assert.True(app.Has("The") && app.Has("can"));
        }
    }

    [Fact]
    public void Game3FirstWrongAnswerCostsNothingAndReplayPutsTheTeacherBack()
    {
        using (var app = new TestApp())
        {
            Open(app, "Games", "More games", "Pick");
            var game = app.Find("Game3Screen(Clone)").GetComponent<Game3Manager>();
            // The starting x is used after replay: an active teacher must be back at x, and each
            // hidden one 200 to its left.
            var x = Teacher(app).localPosition.x;
            for (int q = 0; q < 3; q++)
            {
                var picture = Image(app, "BoardPicture").sprite.name;
                if (q == 0)
                {
                    app.Tap("Answer" + Answer(app, false));
                    // A first wrong answer leaves the same picture on the board.
                    Assert.Equal(picture, Image(app, "BoardPicture").sprite.name);
                }
                app.Tap("Answer" + Answer(app, true));
                app.Run("wait 3");
            }
            Assert.True(app.Has("Smile") && !app.Has("BoardPicture") && !app.Has("AnswerA"));
            Assert.Equal(150, Coins);
            // The last saved lesson record's bitis must have been set to something other than the
            // default DateTime text.
            Assert.NotEqual(default(System.DateTime).ToString(), Singleton<DataManager>.Instance.userData.userContent.list.Last().bitis);
            app.Tap("ReplayButton");
            app.Run("wait 1");
            Assert.False(app.Has("Smile") || app.Has("ReplayButton"));
            Assert.All(game.teachers, t => Assert.Equal(t.activeSelf ? x : x - 200, t.transform.localPosition.x));
            Assert.True(app.Has("AnswerC"));
        }
    }

    [Fact]
    public void Game7AnswersAreHeardAndAWrongAnswerLowersTheScore()
    {
        using (var app = new TestApp())
        {
            Open(app, "Games", "More games", "Listen");
            app.Tap("ListenB");
            var game = app.Find("Game7Screen(Clone)").GetComponent<Game7Manager>();
            // Tapping ListenB must play the very clip object, compared by reference, held as
            // cevapses by the entry whose cevap matches answer B's text.
            Assert.Same(game.objectList.First(o => o.cevap == app.Text("AnswerB/Text")).cevapses, Singleton<SoundManager>.Instance.speakSoundSource.lastPlayed);
            for (int q = 0; q < 3; q++)
            {
                // One wrong answer on the second of three questions gives the expected 2/3, about
                // 0.667, on the bar.
                if (q == 1) app.Tap("Answer" + Answer(app, false));
                app.Tap("Answer" + Answer(app, true));
                app.Run("wait 3");
            }
            Assert.True(app.Has("Sad"));
            Assert.Equal(0.667f, Image(app, "BarFill").fillAmount, 3);
            Assert.Equal(50, Coins);
            app.Tap("ContinueButton");
            Assert.False(app.Has("Game7Screen(Clone)"));
        }
    }
}
