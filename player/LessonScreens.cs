using LightShaft.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private GameObject videoPanelPrefab;
        /// <summary>The song/video panel prefab (YoutubeYonetim), built once and shared by every lesson screen.</summary>
        private GameObject VideoPanelPrefab { get { return videoPanelPrefab ?? (videoPanelPrefab = VideoPanel()); } }

        private void BuildLessonScreens(LessonManager lessons)
        {
            Set(lessons, "lessonScreen", LessonScreen());
            Set(lessons, "gameScreens", new[] { Game1Screen(), Game2Screen(), Game3Screen(), Game4Screen(), Game5Screen(), Game6Screen(), Game7Screen(), Game8Screen() });
            Set(lessons, "testScreen", TestScreen());
            Set(lessons, "pdfScreen", PdfScreen());
            Set(lessons, "plusScreen", PlusScreen());
        }

        /// <summary>What every game screen holds: the song panel, the hint hand, the result bar and faces, replay and continue, and the sounds.</summary>
        private void GameBase(BaseLesson g, Transform t)
        {
            g.youtubePanelPrefab = VideoPanelPrefab;
            g.objectPanelHomeButton = Button("HomeButton", t, null, -860, 470).gameObject;
            g.hand = Add<El>(Image("Hand", t, "hand").gameObject).gameObject;
            var bar = Image("ResultBar", t, "bar");
            Set(g, "bar", bar.gameObject);
            var fill = Image("BarFill", bar.transform, "fill");
            fill.type = UnityEngine.UI.Image.Type.Filled;
            Set(g, "barFill", fill);
            Set(g, "smile", Image("Smile", t, "smile", 0, 200).gameObject);
            Set(g, "sad", Image("Sad", t, "sad", 0, 200).gameObject);
            Set(g, "replayButton", Button("ReplayButton", t, "Replay", -200, -250).gameObject);
            Set(g, "continButton", Button("ContinueButton", t, "Continue", 200, -250).gameObject);
            Set(g, "trueSounds", new[] { Clip("well_done", 1f) });
            Set(g, "falseSounds", new[] { Clip("oops", 0.3f) });
            foreach (var sound in new[] { "lastFalseSound", "effectSound" }) Set(g, sound, Clip(sound, 1f));
            foreach (var sound in new[] { "trueSound", "falseSound" }) Set(g, sound, Clip(sound, 0.3f));
        }

        /// <summary>
        /// The screen of lesson types 1-10 and 18-22 (Lesson_Manager): the start panel under the
        /// object panel (picture in the story mask, text, title bar, hand) with its button bar, and
        /// a spawn holder on top for the song panel and the recorder's panels.
        /// </summary>
        private GameObject LessonScreen()
        {
            var root = Go("LessonScreen", Prefabs.transform);
            var l = Add<Lesson_Manager>(root);
            var start = Image("StartPanel", root.transform, "panel").transform;
            l.startPanel = start.gameObject;
            l.startPanelHomeButton = Button("StartHomeButton", start, null, -850, 450).gameObject;
            l.startImage = Image("StartImage", start, null, 0, 150);
            l.startBar = Image("StartBar", start, null, 0, -100).gameObject;
            l.startText = Text("StartText", l.startBar.transform).gameObject;
            l.letStartsButton = Button("LetStartsButton", start, "Let's start", 0, -300).gameObject;

            var obj = Image("ObjectPanel", root.transform, "panel").transform;
            l.objectPanel = obj.gameObject;
            l.objectPanelHomeButton = Button("HomeButton", obj, null, -850, 450).gameObject;
            l.storyFrame = Image("StoryFrame", obj, null, 0, 100).gameObject;
            l.storyMaskImage = Image("StoryMask", obj, null, 0, 100);
            l.storyMask = Add<Mask>(l.storyMaskImage.gameObject);
            l.objectImage = Image("ObjectImage", l.storyMaskImage.transform).gameObject;
            l.objectText = Text("ObjectText", obj, "", 0, 100).gameObject;
            l.objectBar = Image("ObjectBar", obj, null, 0, -150).gameObject;
            l.objectTitle = Text("ObjectTitle", l.objectBar.transform).gameObject;
            l.hand = Image("Hand", obj, "hand", -450, -250).gameObject;
            Add<El>(l.hand);

            var spawn = Go("SpawnHolder", root.transform).transform;
            l.spawnHolder = spawn;
            l.youtubePanelPrefab = VideoPanelPrefab;

            var b = Go("Buttons", obj, 0, -300).transform;
            l.buttons = b.gameObject;
            l.backButton = Button("BackButton", b, "<", -800).gameObject;
            l.nextButton = Button("NextButton", b, ">", 800).gameObject;
            l.listenVoiceOrNextButton = Button("ListenOrNextButton", b, ">", 650).gameObject;
            l.soundButton = Button("SoundButton", b, null, -150).gameObject;
            l.endButton = Button("EndButton", b, "End", 150).gameObject;
            l.hintButton = Button("HintButton", b, "?", 400).gameObject;
            l.deleteMemoryButton = Button("DeleteMemoryButton", b, "Delete", 800, 700).gameObject;

            var rec = l.voiceRecordButton = Image("VoiceRecordButton", b, null, -600).gameObject;
            var recorder = Add<SesKaydediciDugme>(rec);
            recorder.normal = Image("Normal", rec.transform).gameObject;
            recorder.calisan = Image("Recording", rec.transform).gameObject;
            recorder.audioSource = Add<AudioSource>(rec);
            recorder.kayitPaneli = Image("RecordingPanel", Prefabs.transform, "recording", 0, 300).gameObject;
            Text("RecordingText", recorder.kayitPaneli.transform, "Recording...");
            recorder.mikrofonIzinPaneli = MicrophonePanel();
            Set(recorder, "spawnHolder", spawn);
            Set(recorder, "permissionSpawnHolder", spawn);
            var replay = Button("RepeatVoiceButton", b, null, -450);
            var replayer = Add<TekrarDinleDugme>(replay.gameObject);
            replayer.audioSource = recorder.audioSource;
            OnClick(replay, replayer, "TekrarDinle");
            recorder.tekrarDinleDugmesi = l.repeatVoiceButton = replay.gameObject;
            return root;
        }

        private GameObject MicrophonePanel()
        {
            var p = Panel("MicrophonePermissionPanel");
            var panel = Add<MicrophonePermissionPanel>(p);
            Text("MicrophoneText", p.transform, "Please allow the microphone in the settings.");
            Set(panel, "closeButton", Button("CloseButton", p.transform, "OK", 0, -200));
            Set(panel, "panel", p);
            return p;
        }

        /// <summary>
        /// The congratulations / song panel (YoutubeYonetim): title bar, logo, play and link
        /// buttons, and the video panel (inactive until played) with the player and its events.
        /// </summary>
        private GameObject VideoPanel()
        {
            var p = Panel("VideoPanel");
            var y = Add<YoutubeYonetim>(p);
            y.youtubeYaziBar = Image("TitleBar", p.transform, null, 0, 300).gameObject;
            y.youtubeBaslikYazi = Text("TitleText", y.youtubeYaziBar.transform).gameObject;
            y.geriDugme = OnClick(Button("VideoPanelBack", p.transform, "Back", -850, 450), y, "HideYoutube").gameObject;
            y.youtubeLogo = Image("YoutubeLogo", p.transform, "youtube", 0, 150).gameObject;
            y.dugmelerPanel = Go("SongButtons", p.transform, 0, -150);
            OnClick(Button("PlayButton", y.dugmelerPanel.transform, "Play", -200), y, "PlayVideo");
            var link = OnClick(Button("LinkButton", y.dugmelerPanel.transform, null, 200), y, "YoutubeURL");
            y.youtubeLinkYazi = Text("LinkText", link.transform);

            y.videoPanel = Image("Video", p.transform, "video").gameObject;
            var v = y.videoPanel.transform;
            var player = Add<RawImage>(Go("Player", v));
            y.youtubePlayer = Add<YoutubePlayer>(player.gameObject);
            var video = Add<VideoPlayer>(player.gameObject);
            video.targetTexture = new RenderTexture(1920, 1080, 0);
            player.texture = video.targetTexture;
            y.youtubePlayer.OnVideoStarted.AddPersistentListener(y, "VideoStarted");
            y.youtubePlayer.OnVideoFinished.AddPersistentListener(y, "VideoIzlendi");
            y.youtubeTitle = Text("VideoTitle", v, "", 0, 450);
            y.youtubeTitleOutline = Add<Outline>(y.youtubeTitle.gameObject);
            y.videoGeriDugme = OnClick(Button("VideoBack", v, "Back", -850, 450), y, "HideYoutube").gameObject;
            var playPause = OnClick(Button("PlayPauseButton", v, null, 0, -450), y, "PlayPause");
            var icon = Add<PauseIcon>(playPause.gameObject);
            icon.playImage = Image("PlayImage", playPause.transform);
            icon.pauseImage = Image("PauseImage", playPause.transform);
            y.playPause = playPause.gameObject;
            y.yuklemeBar = Image("LoadingBar", v, null, 0, -500).gameObject;
            y.youtubeBar = Image("VideoBar", v, null, 0, -400);
            y.videoPanel.SetActive(false);
            return p;
        }
    }
}
