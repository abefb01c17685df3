using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules every game keeps: a row's own sounds, the N key, right-to-left answers.</summary>
public class GameRuleTests
{
    /// <summary>A copy of the server data in which the game's rows keep their order and its last row is changed.</summary>
    private static string Data(string bolum, Action<JObject> lastRow)
    {
        var dir = StartupTests.CopyServerData();
        var infos = Path.Combine(dir, "infos.json");
        var info = JArray.Parse(File.ReadAllText(infos));
        info.Single(i => (string)i["bolum"] == bolum)["sirali"] = 1;
        File.WriteAllText(infos, info.ToString());
        foreach (var table in Directory.GetFiles(dir, "table*.json"))
        {
            var rows = JArray.Parse(File.ReadAllText(table));
            var last = rows.LastOrDefault(r => (string)r["bolum"] == bolum);
            if (last == null) continue;
            lastRow((JObject)last);
            File.WriteAllText(table, rows.ToString());
        }
        return dir;
    }

    private static BaseLesson Open(TestApp app, string path)
    {
        app.Tap("ActivationPanel(Clone)/CloseButton");
        app.OpenLesson(("Games," + path).Split(','));
        app.Run("wait 2");
        return UnityEngine.Object.FindObjectOfType<BaseLesson>();
    }

    [Theory]
    [InlineData("Match", "23", 0)]
    [InlineData("Sentences", "24", 0)]
    [InlineData("More games,Pick", "25", 0)]
    [InlineData("More games,Build", "26", 1)]
    [InlineData("More games,Choose", "27", 0)]
    [InlineData("More games,Story words", "28", 1)]
    [InlineData("More games,Drag", "29", 0)]
    [InlineData("More games,Listen", "30", 0)]
    [InlineData("More games,RightArrow2,Yes or no", "31", 1)]
    public void ARowWithoutSoundsKeepsNoneOfTheRowBefore(string path, string bolum, int rounds)
    {
        var data = Data(bolum, row => { foreach (var f in new[] { "ses", "soruses", "cevapses" }) if (row[f] != null) row[f] = ""; });
        using (var app = new TestApp(serverData: data))
        {
            var game = Open(app, path);
            // The sentence games load a row a round; N moves on to the last one.
            for (int r = 0; r < rounds; r++) { app.Run("key N"); app.Run("wait 5"); }
            // The last row is loaded last, so the clips it was given stay in these fields.
            foreach (var clip in new[] { "TextSound", "QuestionSound", "AnswerSound" })
                Assert.Null(TestApp.Get<AudioClip>(game, clip));
        }
    }

    /// <summary>N answers the question on the board once: pressed again while the answer plays, or after the end, it does nothing.</summary>
    [Theory]
    [InlineData("More games,Listen", 3)]
    [InlineData("More games,Build", 2)]
    [InlineData("More games,RightArrow2,Yes or no", 2)]
    public void NAnswersOnlyTheQuestionOnTheBoard(string path, int rows)
    {
        using (var app = new TestApp())
        {
            Open(app, path);
            for (int q = 0; q < rows; q++) { app.Run("key N"); app.Run("key N"); app.Run("wait 5"); }
            app.Run("key N");
            app.Run("wait 3");
            Assert.True(app.Has("Smile"));
        }
    }

    [Theory]
    [InlineData("More games,Pick")]
    [InlineData("More games,Listen")]
    public void RightToLeftTheRightAnswerIsNotOfferedAgainAsAWrongOne(string path)
    {
        using (var app = new TestApp())
        {
            Open(app, path);
            Singleton<LanguageManager>.Instance.caltarelLanguage = CaltarelConstants.CaltarelLanguage.Arabic;
            // Eight questions, over a replay: a chance of 2 in 3 each to offer the right answer twice.
            for (int q = 0; q < 8; q++)
            {
                app.Run("key N");
                app.Run("wait 6");
                if (app.Has("ReplayButton")) { app.Tap("ReplayButton"); app.Run("wait 2"); }
                Assert.Equal(3, "ABC".Select(l => app.Text("Answer" + l + "/Text")).Distinct().Count());
            }
        }
    }
}
