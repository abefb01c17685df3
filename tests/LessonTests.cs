/*
 * Drives the app end to end through TestApp: it closes the activation panel, taps through the
 * Words menu into a lesson, and then checks the rows shown, the ending, voice recording, downloads
 * and error messages. The helpers build on each other. Open taps the path and reports whether the
 * loading panel ever appeared. Start asserts that, checks the intro text and starts the lesson.
 * Row turns the visible row into a "picture|text|title" string, and Walk compares each expected
 * row in turn. Each test owns one TestApp in a using block, and tests that need altered server
 * data work on a copy from StartupTests.CopyServerData.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LessonTests
{
    /// <summary>Closes the activation panel and taps Words and the comma-separated menu path; true if the loading panel showed.</summary>
    private static bool Open(TestApp app, string path)
    {
        // The flag is set only through the updater below, so it stays false unless the updater saw
        // the panel.
        bool loading = false;
        // Registered before any tap so that it can catch a loading panel that shows and hides
        // again before Open returns. The |= latches loading to true the first time the panel
        // exists, and from then on the lambda returns false.
        UnityEngine.Player.AddUpdater(() => !(loading |= app.Has("LoadingPanel(Clone)")));
        app.Tap("ActivationPanel(Clone)/CloseButton");
        app.Tap("Words");
        // Each comma-separated name is tapped in order. For example, "Animals,Pets,My pets" taps
        // Animals, then Pets, then My pets.
        foreach (var name in path.Split(',')) app.Tap(name);
        return loading;
    }

    /// <summary>Opens the lesson, checks the intro and taps "let's start".</summary>
    private static void Start(TestApp app, string path, string intro = "Listen and say.")
    {
        // A lesson that opens without ever showing the loading panel fails here, before the intro
        // is checked.
        Assert.True(Open(app, path));
        app.Run("wait 1");
        Assert.Equal(intro, app.Text("StartText"));
        // Tapped only when present, so Start works for lessons whose start screen has no such
        // button.
        if (app.Has("LetStartsButton")) app.Tap("LetStartsButton");
    }

    /// <summary>The shown row: picture name | text | title (each empty when hidden).</summary>
    private static string Row(TestApp app)
    {
        // Missing objects give "", so each part keeps its slot between the bars. A null sprite
        // name also joins as empty, so "cat||What is this?" means a cat picture, no body text and
        // that title.
        string Of(string name, System.Func<GameObject, string> f) { return app.Has(name) ? f(app.Find(name)) : ""; }
        return Of("ObjectImage", g => g.GetComponent<Image>().sprite?.name) + "|" + Of("ObjectText", g => g.GetComponent<Text>().text) + "|" + Of("ObjectTitle", g => g.GetComponent<Text>().text);
    }

    /// <summary>
    /// Starts from the row Start leaves on screen. It splits on ";" and taps ListenOrNextButton
    /// only before the second and later rows, so "a;b;c" makes three checks and two taps.
    /// </summary>
    private static void Walk(TestApp app, string rows)
    {
        var all = rows.Split(';');
        for (int i = 0; i < all.Length; i++)
        {
            if (i > 0) app.Tap("ListenOrNextButton");
            Assert.Equal(all[i], Row(app));
        }
    }

    /// <summary>
    /// Each case gives the menu path, the expected intro and every row in order. After the last
    /// row, EndButton must show the "Well done!" panel, and after three seconds the lesson screen
    /// must be gone.
    /// </summary>
    [Theory]
    [InlineData("RightArrow1,Yesterday", "Listen and say.", "ball||;ball||I played with a ball.;sun||;sun||It was sunny.")]
    [InlineData("Colours", "Listen and say.", "|Red, blue and green.|Colours;|The sun is yellow.|Yellow")]
    [InlineData("Animals,Pets,My pets", "Answer the questions.", "cat||What is this?;cat||It is a cat.;dog||What is this?;dog||It is a dog.;ball||What is this?;ball||It is a ball.")]
    [InlineData("Last week", "Answer the questions.", "dog||;dog||What did you see?;dog||I saw a dog.;cat||;cat||What did you see?;cat||I saw a cat.")]
    [InlineData("Animals,Pets,Is it a cat?", "Answer the questions.", "dog||Is it a dog?;dog||Yes, it is.;ball||Is it a dog?;ball||No, it is a ball.;dog||Is it a cat?;dog||No, it isn't.")]
    [InlineData("At the park", "Answer the questions.", "sun||;sun||Was it sunny?;sun||Yes, it was.;dog||;dog||Was it a cat?;dog||No, it was a dog.;sun||Was it raining?;sun||No, it wasn't.")]
    [InlineData("Animals,Farm,Farm words", "Listen and say.", "|The cat says meow.|;|The dog says woof.|;|The sun is hot.|")]
    [InlineData("Stories,The cat", "Listen to the story.", "cat||A cat sat in the sun.;dog||A dog came to play.;ball||They played with a ball.")]
    [InlineData("Stories,The dog", "Listen to the story.", "dog||;ball||")]
    [InlineData("RightArrow1,Reading,Open story", "Tell the story.", "dog||;cat||")]
    [InlineData("RightArrow1,Reading,Verbs", "Listen and say.", "|go - went - gone|go - went - gone;|see - saw - seen|see - saw - seen;|eat - ate - eaten|eat - ate - eaten")]
    [InlineData("RightArrow1,Reading,Say it", "Listen and say.", "|I run. I ran. I have run.|run;|...|sing;|I sing. I sang. I have sung.|sing")]
    [InlineData("Animals,Farm,Farm story", "Read the story.", "|Tom has a cat.|;dog||;sun||")]
    [InlineData("RightArrow1,Review", "Read the story.", "ball||;cat||")]
    public void LessonShowsEveryRowThenCongratulatesAndGoesHome(string path, string intro, string rows)
    {
        using (var app = new TestApp())
        {
            Start(app, path, intro);
            Walk(app, rows);
            app.Tap("EndButton");
            Assert.Equal("Well done!", app.Text("VideoPanel(Clone)/TitleText"));
            app.Run("wait 3");
            Assert.False(app.Has("LessonScreen(Clone)"));
            // The last segment of the path names the menu item the lesson was opened from, for
            // example "My pets" for "Animals,Pets,My pets". It must be visible again after the
            // lesson closes.
            Assert.True(app.Has(path.Split(',').Last()));
        }
    }

    [Fact]
    public void BasicStoryShowsEachPageOnceAndIsDoneOnlyAtItsLastPage()
    {
        using (var app = new TestApp())
        {
            Start(app, "Animals,Farm,Farm story", "Read the story.");
            // The first value is read on page one before any tap, then one after each of the two
            // taps.
            var saved = new System.Collections.Generic.List<float> { TestApp.Progress };
            for (int i = 0; i < 2; i++) { app.Tap("ListenOrNextButton"); saved.Add(TestApp.Progress); }
            // Three pages give progress 1/3, 2/3 and 1, so the story reports done only once its
            // last page shows. The comparison is exact float equality.
            Assert.Equal(new[] { 1 / 3f, 2 / 3f, 1f }, saved);
        }
    }

    [Fact]
    public void WindowMenuGoesNextAndBack()
    {
        using (var app = new TestApp())
        {
            // Set before Start so the lesson opens in the window-menu layout, which has Next and
            // Back buttons and no SoundButton.
            Singleton<SettingsManager>.Instance.windowMenu = true;
            Start(app, "Colours");
            Assert.False(app.Has("SoundButton"));
            app.Tap("NextButton");
            Assert.Equal("|The sun is yellow.|Yellow", Row(app));
            app.Tap("BackButton");
            // Tapped through Commands.Tap and checked at once, while the speech is still playing.
            // Back has returned to the first row, and the row is still the first one after a
            // second, so here the button speaks the row rather than moving on.
            Commands.Tap(app.Find("ListenOrNextButton"));
            Assert.True(Singleton<SoundManager>.Instance.speakSoundSource.isPlaying);
            app.Run("wait 1");
            Assert.Equal("|Red, blue and green.|Colours", Row(app));
        }
    }

    [Fact]
    public void HintShowsTheStoryTextWhileSpokenAndDeleteMemoryGoesHome()
    {
        using (var app = new TestApp())
        {
            Start(app, "Stories,The dog", "Listen to the story.");
            // The hint text is present right after the tap but gone a second later, so the text
            // shows only while it is being spoken.
            Commands.Tap(app.Find("HintButton"));
            Assert.Equal("dog||The dog was hungry.", Row(app));
            app.Run("wait 1");
            Assert.Equal("dog||", Row(app));
            app.Tap("DeleteMemoryButton");
            Assert.Equal("Downloaded files are deleted.", app.Message);
            // Both the lesson screen and the downloaded unit1 folder under DataDir must be gone
            // after the delete.
            Assert.False(app.Has("LessonScreen(Clone)") || Directory.Exists(Path.Combine(app.DataDir, "unit1")));
        }
    }

    [Fact]
    public void DownloadContentKeepsTheFilesOnTheDevice()
    {
        using (var app = new TestApp())
        {
            // Set before Start so that the lesson's files are written under DataDir/unit1, which
            // the loop below checks file by file.
            Singleton<SettingsManager>.Instance.downloadContent = true;
            Start(app, "Animals,Pets,My pets", "Answer the questions.");
            Assert.Equal("cat||What is this?", Row(app));
            foreach (var f in new[] { "cat.png", "cat.ogg", "dog.png", "ball.ogg" }) Assert.True(File.Exists(Path.Combine(app.DataDir, "unit1", f)), f);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MissingFileSaysDownloadError(bool downloadContent)
    {
        // A private copy is used because this test deletes a file that the My pets lesson needs
        // (it has dog rows).
        var data = StartupTests.CopyServerData();
        File.Delete(Path.Combine(data, "Files", "unit1", "dog.ogg"));
        using (var app = new TestApp(serverData: data))
        {
            // Both setting values must end in the same error with neither the lesson screen nor
            // the loading panel left open.
            Singleton<SettingsManager>.Instance.downloadContent = downloadContent;
            // Open is used instead of Start because the lesson never starts; whether loading
            // showed is not checked.
            Open(app, "Animals,Pets,My pets");
            Assert.Equal("The download failed.", app.Message);
            Assert.False(app.Has("LessonScreen(Clone)") || app.Has("LoadingPanel(Clone)"));
        }
    }

    [Fact]
    public void FailedLessonFetchSaysLessonError()
    {
        using (var app = new TestApp())
        {
            // Stopped after start-up, so the menus are already loaded and only the lesson fetch
            // fails.
            app.App.Server.Stop();
            Open(app, "Colours");
            Assert.Equal("The lesson could not be loaded. Please try again.", app.Message);
            Assert.False(app.Has("LessonScreen(Clone)"));
        }
    }

    [Fact]
    public void SongOfferPlaysTheVideoAndHides()
    {
        using (var app = new TestApp())
        {
            Start(app, "Hello");
            Walk(app, "cat||This is a cat.;dog||This is a dog.;sun||This is the sun.");
            app.Tap("EndButton");
            // Right after EndButton there is no PlayButton yet; the song offer appears only after
            // the three-second wait.
            Assert.False(app.Has("PlayButton"));
            app.Run("wait 3");
            Assert.Equal("Listen and sing.", app.Text("VideoPanel(Clone)/TitleText"));
            app.Tap("LinkButton");
            Assert.Equal("https://www.youtube.com/watch?v=hello", Application.OpenedUrls.Last());
            app.Tap("PlayButton");
            Assert.Equal("Video hello", app.Text("VideoTitle"));
            app.Tap("PlayPauseButton");
            app.Run("wait 5");
            Assert.False(app.Has("VideoPanel(Clone)"));
            // After the video plays through, the prefs entry keyed by LicenceKeyPrefs plus the
            // video string holds 1.
            Assert.Equal(1, PlayerPrefs.GetInt(CaltarelConstants.LicenceKeyPrefs + "Video:1_1_0_0"));
            // A second EndButton brings the video panel back, and VideoPanelBack closes it without
            // playing.
            app.Tap("EndButton");
            app.Run("wait 3");
            app.Tap("VideoPanelBack");
            Assert.False(app.Has("VideoPanel(Clone)"));
            app.Tap("HomeButton");
            Assert.False(app.Has("LessonScreen(Clone)"));
        }
    }

    [Fact]
    public void RecordingPlaysBackAndReplays()
    {
        using (var app = new TestApp())
        {
            Start(app, "Animals,Farm,Farm words");
            // Starting the recording must open the recording panel and show the Recording child on
            // the button.
            Commands.Tap(app.Find("VoiceRecordButton"));
            Assert.True(app.Has("RecordingPanel(Clone)") && app.Has("VoiceRecordButton/Recording"));
            // Advances the player two seconds, so the stopped recording is reported as a 2.0s
            // microphone clip.
            UnityEngine.Player.Run(2);
            app.Tap("VoiceRecordButton");
            Assert.Contains("VoiceRecordButton playing Microphone 2.0s", app.Show());
            Assert.False(app.Has("RecordingPanel(Clone)") || !app.Has("RepeatVoiceButton"));
            app.Run("wait 2");
            // After two more seconds the playback has ended. RepeatVoiceButton then plays the same
            // 2.0s clip again.
            Assert.DoesNotContain("playing Microphone", app.Show());
            app.Tap("RepeatVoiceButton");
            Assert.Contains("VoiceRecordButton playing Microphone 2.0s", app.Show());
        }
    }

    [Fact]
    public void StereoRecordingIsTrimmedAndSavedWhole()
    {
        using (var app = new TestApp())
        {
            // The clip has 4 frames of 2 channels at 8000 Hz. Its data is interleaved as frames
            // (0,0), (.5,-.5), (.25,.5), (0,0).
            var clip = AudioClip.Create("voice", 4, 2, 8000, false);
            clip.SetData(new[] { 0f, 0f, .5f, -.5f, .25f, .5f, 0f, 0f }, 0);
            // With threshold .1, the silent first and last frames are dropped and the two middle
            // frames are kept, which is 4 samples.
            var trimmed = SavWav.TrimSilence(clip, .1f);
            var kept = new float[trimmed.samples * trimmed.channels];
            trimmed.GetData(kept, 0);
            Assert.Equal(new[] { .5f, -.5f, .25f, .5f }, kept);
            SavWav.Save("voice", clip, "");
            // The saved file holds the whole untrimmed clip: a 44-byte header plus 4 frames × 2
            // channels × 2 bytes = 60 bytes.
            Assert.Equal(44 + 4 * 2 * 2, new FileInfo(Path.Combine(app.DataDir, "voice.wav")).Length);
        }
    }

    [Fact]
    public void NoMicrophoneOpensThePermissionPanel()
    {
        // Without a microphone, the record button opens the permission panel instead of recording,
        // and no replay button appears.
        using (var app = new TestApp(noMicrophone: true))
        {
            Start(app, "Animals,Farm,Farm words");
            app.Tap("VoiceRecordButton");
            Assert.False(app.Has("RecordingPanel(Clone)") || app.Has("RepeatVoiceButton"));
            app.Tap("MicrophonePermissionPanel(Clone)/CloseButton");
            Assert.False(app.Has("MicrophonePermissionPanel(Clone)"));
        }
    }
}
