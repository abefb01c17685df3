// Stand-ins for the media plug-ins: the Paroxe PDF viewer (a renderer: it keeps and logs the
// document's address), the NativeShare share sheet (logs and calls back), the LightShaft YouTube
// player and UnityEngine.Video's VideoPlayer (a video: started, then finished after a simulated
// duration), and the Overtone speech engine (a silent clip whose length follows the text).
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Paroxe.PdfRenderer
{
    public class PDFViewer : MonoBehaviour
    {
        [SerializeField] private string m_FileURL = "";
        public string FileURL { get { return m_FileURL; } set { m_FileURL = value; Debug.Log("PDFViewer FileURL " + value); } }
    }
}

namespace NativeShareNamespace
{
    public enum ShareResult { Unknown = 0, Shared = 1, NotShared = 2 }
}

public class NativeShare
{
    public enum ShareResult { Unknown = 0, Shared = 1, NotShared = 2 }
    public delegate void ShareResultCallback(ShareResult result, string shareTarget);

    private string subject = "", text = "", file;
    private ShareResultCallback callback;
    /// <summary>What the last Share call sent (subject, text, file).</summary>
    public static string LastShared { get; private set; }

    /// <summary>
    /// The mime type is ignored and a later call replaces the file, whereas the real plug-in keeps
    /// a list and shares every added file.
    /// </summary>
    public NativeShare AddFile(string filePath, string mime = null) { file = filePath; return this; }
    public NativeShare SetSubject(string s) { subject = s; return this; }
    public NativeShare SetText(string t) { text = t; return this; }
    public NativeShare SetCallback(ShareResultCallback cb) { callback = cb; return this; }
    public void Share()
    {
        LastShared = subject + "|" + text + "|" + file;
        Debug.Log("Share subject=" + subject + " text=" + text + " file=" + file);
        callback?.Invoke(ShareResult.Shared, "stand-in");
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;
        public RenderTexture targetTexture;
        public float duration = 5f;
        public event Action<VideoPlayer> started;
        public event Action<VideoPlayer> loopPointReached;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public Texture texture { get { return targetTexture; } }
        /// <summary>
        /// Prepared at once here; Unity prepares asynchronously and raises prepareCompleted later.
        /// </summary>
        public void Prepare() { isPrepared = true; }
        public void Stop() { isPlaying = false; }
        public void Play()
        {
            isPrepared = true; isPlaying = true;
            // Playback ends after duration seconds of simulated time, 5 by default, whatever the
            // url; in Unity duration is the read-only length of the loaded clip.
            float end = Time.time + duration;
            started?.Invoke(this);
            Player.AddUpdater(() =>
            {
                if (this == null || !isPlaying) return false;
                if (Time.time < end) return true;
                isPlaying = false;
                loopPointReached?.Invoke(this);
                return false;
            });
        }
    }
}

namespace LightShaft.Scripts
{
    public class YoutubePlayer : MonoBehaviour
    {
        public string youtubeUrl = "";
        public string videoTitle = "";
        public UnityEvent OnVideoStarted = new UnityEvent();
        public UnityEvent OnVideoFinished = new UnityEvent();

        public void Play(string url)
        {
            youtubeUrl = url;
            videoTitle = "Video " + url.Substring(url.LastIndexOfAny(new[] { '/', '=' }) + 1);
            var video = GetComponent<UnityEngine.Video.VideoPlayer>();
            video.started -= Started; video.loopPointReached -= Finished;
            video.started += Started; video.loopPointReached += Finished;
            video.url = url;
            video.Play();
        }
        private void Started(UnityEngine.Video.VideoPlayer v) { OnVideoStarted.Invoke(); }
        private void Finished(UnityEngine.Video.VideoPlayer v) { OnVideoFinished.Invoke(); }
    }
}

public class PauseIcon : MonoBehaviour
{
    public Image playImage;
    public Image pauseImage;
}

namespace LeastSquares.Overtone
{
    public class TTSVoiceModel
    {
        public string Name;
    }

    public class TTSVoice : MonoBehaviour
    {
        public string voiceName = "";
        public TTSVoiceModel VoiceModel { get { return new TTSVoiceModel { Name = voiceName }; } }
    }

    public class TTSEngine : MonoBehaviour
    {
        public const float SecondsPerCharacter = 0.06f;

        /// <summary>A silent clip whose length follows the text, ready on the next frame.</summary>
        public Task<AudioClip> Speak(string text, TTSVoiceModel voice)
        {
            var done = new TaskCompletionSource<AudioClip>();
            int frequency = 8000;
            var clip = AudioClip.Create("tts:" + text, (int)(frequency * (0.3f + SecondsPerCharacter * (text ?? "").Length)), 1, frequency, false);
            Player.AddUpdater(() => { done.TrySetResult(clip); return false; });
            return done.Task;
        }
    }
}
