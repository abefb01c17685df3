// Stand-in for UnityEngine's assets and devices: Sprite, textures (PNG/JPEG decoded with
// StbImageSharp), AudioClip (Ogg Vorbis decoded with NVorbis), AudioSource timing, Microphone,
// Animator (bools and clip events over simulated time), Camera, CanvasGroup and ParticleSystem.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal void Resize(int w, int h) { width = w; height = h; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public void Release() { }
    }

    public static class ImageConversion
    {
        /// <summary>
        /// Unity decodes the pixels into the texture; this stub only reads the width and height,
        /// plus a PNG title into name, and keeps no pixels.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            try
            {
                var info = StbImageSharp.ImageInfo.FromStream(new MemoryStream(data));
                if (info == null) return false;
                tex.Resize(info.Value.Width, info.Value.Height);
                tex.name = PngTitle(data) ?? tex.name;
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>A PNG's tEXt "Title" (the placeholder pictures carry their name there, for the host's screen).</summary>
        private static string PngTitle(byte[] d)
        {
            for (int i = 8; i + 12 <= d.Length; i += 12 + (d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]))
            {
                int n = d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
                var text = System.Text.Encoding.Latin1.GetString(d, i + 4, 4 + Math.Min(n, d.Length - i - 8));
                if (text.StartsWith("tEXtTitle\0")) return text.Substring(10);
            }
            return null;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot is ignored here, unlike Unity, which stores it in the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public enum AudioType { UNKNOWN = 0, OGGVORBIS = 14, WAV = 20, MPEG = 13 }

    /// <summary>Holds real samples; a clip made empty stays silent until SetData.</summary>
    public class AudioClip : Object
    {
        private float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }

        public bool GetData(float[] buffer, int offsetSamples)
        {
            Array.Clear(buffer, 0, buffer.Length);
            if (data != null)
                Array.Copy(data, Math.Min(offsetSamples * channels, data.Length), buffer, 0, Math.Max(0, Math.Min(buffer.Length, data.Length - offsetSamples * channels)));
            return true;
        }

        public bool SetData(float[] buffer, int offsetSamples)
        {
            if (data == null) data = new float[samples * channels];
            Array.Copy(buffer, 0, data, offsetSamples * channels, Math.Min(buffer.Length, data.Length - offsetSamples * channels));
            return true;
        }

        internal static AudioClip FromOgg(byte[] bytes)
        {
            using (var reader = new NVorbis.VorbisReader(new MemoryStream(bytes), true))
            {
                var buffer = new float[reader.TotalSamples * reader.Channels];
                int read = reader.ReadSamples(buffer, 0, buffer.Length);
                var clip = Create(reader.Tags.Title ?? "", (int)reader.TotalSamples, reader.Channels, reader.SampleRate, false);
                clip.SetData(buffer.Take(read).ToArray(), 0);
                return clip;
            }
        }
    }

    public class AudioBehaviour : Behaviour { }

    /// <summary>A sound device stand-in: isPlaying is true for the clip's length in simulated time.</summary>
    public class AudioSource : AudioBehaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float spatialBlend;
        public bool playOnAwake;
        private float endTime = -1f;
        private bool looping;
        /// <summary>The clip last started, for the host's screen.</summary>
        public AudioClip lastPlayed { get; private set; }

        public bool isPlaying { get { return looping || Time.time < endTime; } }
        /// <summary>
        /// Nothing is heard: unlike Unity, this stub ignores volume and spatialBlend, and a source
        /// with playOnAwake does not start by itself.
        /// </summary>
        public void Play()
        {
            lastPlayed = clip;
            looping = loop && clip != null;
            endTime = clip == null ? -1f : Time.time + clip.length;
        }
        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            lastPlayed = oneShot;
            endTime = Math.Max(endTime, Time.time + oneShot.length);
        }
        public void Stop() { looping = false; endTime = -1f; }
    }

    /// <summary>A device stand-in: gives a silent looping clip, or null when the host has no microphone.</summary>
    public static class Microphone
    {
        public static string[] devices { get { return Player.HasMicrophone ? new[] { "Microphone" } : new string[0]; } }
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (!Player.HasMicrophone) return null;
            return AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
        }
        public static void End(string deviceName) { }
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }
    }

    /// <summary>
    /// Keeps the parameters the scripts set. A clip's events (added by the host, as the clip held them)
    /// run after their time once their bool turns true, by name on the object's scripts.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        public class ClipEvent { public string parameter; public float time; public string function; public int intArgument; public bool hasArgument; }

        public List<ClipEvent> clipEvents = new List<ClipEvent>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void AddClipEvent(string parameter, float time, string function, int? argument = null)
        {
            clipEvents.Add(new ClipEvent { parameter = parameter, time = time, function = function, intArgument = argument ?? 0, hasArgument = argument.HasValue });
        }

        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was) Play(name);
        }

        private void Play(string parameter)
        {
            var events = clipEvents.Where(e => e.parameter == parameter).OrderBy(e => e.time).ToList();
            if (events.Count == 0) return;
            float start = Time.time; int next = 0;
            Player.AddUpdater(() =>
            {
                if (this == null || !GetBool(parameter)) return false;
                while (next < events.Count && Time.time - start >= events[next].time)
                {
                    var e = events[next++];
                    if (!gameObject.activeInHierarchy) continue;
                    foreach (var b in gameObject.GetComponents<MonoBehaviour>())
                    {
                        var m = b.GetType().GetMethod(e.function, e.hasArgument ? new[] { typeof(int) } : Type.EmptyTypes);
                        if (m != null) m.Invoke(b, e.hasArgument ? new object[] { e.intArgument } : null);
                    }
                }
                return next < events.Count;
            });
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return GameObject.all.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
        /// <summary>The canvas works in screen pixels, so a screen point is its world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>Plays for its duration in simulated time; nothing is drawn.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        private float startTime = -1f;
        private bool stopped;
        private float Start() { if (startTime < 0) startTime = Time.time; return startTime; }
        public bool isPlaying { get { return !stopped && Time.time - Start() < duration; } }
        public bool IsAlive(bool withChildren) { return isPlaying; }
        public void Play() { startTime = Time.time; stopped = false; }
        public void Stop(bool withChildren) { stopped = true; }
    }
}
