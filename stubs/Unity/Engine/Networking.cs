// Stand-in for UnityEngine.Networking: UnityWebRequest does real HTTP with HttpClient (and reads
// file:// URLs); the scripts' server address is sent to Player.ServerUrl when that is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data { get { return bytes; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        internal virtual void Receive(byte[] body, bool success) { bytes = body; }
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }
        internal override void Receive(byte[] body, bool success)
        {
            base.Receive(body, success);
            if (!success) return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, body);
        }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        public bool streamAudio { get; set; }
        /// <summary>
        /// The url and audioType are ignored, and streamAudio has no effect. GetContent passes the
        /// bytes to AudioClip.FromOgg whatever type was asked for, while Unity decodes by the given
        /// type.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) { }
        public static AudioClip GetContent(UnityWebRequest www)
        {
            var bytes = www.downloadHandler.data;
            if (bytes == null) return null;
            var clip = AudioClip.FromOgg(bytes);
            if (clip.name == "") clip.name = Path.GetFileNameWithoutExtension(new Uri(www.url).LocalPath);
            return clip;
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>
        /// Every request fails after 30 seconds, reported as ConnectionError through the catch in
        /// Fetch. Unity's default timeout is 0, meaning none.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private WWWForm form;
        private volatile bool finished;

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get { return finished; } }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), form = formData }; }

        private string Target()
        {
            if (Player.ServerUrl != null && url.StartsWith(Player.ScriptServer)) return Player.ServerUrl.TrimEnd('/') + url.Substring(Player.ScriptServer.Length);
            return url;
        }

        /// <summary>
        /// Calling this twice starts a second fetch on the same request. Unity throws
        /// InvalidOperationException when a request is sent again.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new RequestOperation { webRequest = this };
            var task = Task.Run(() => Fetch());
            lock (Player.requests) Player.requests.Add(task);
            return op;
        }

        private sealed class RequestOperation : UnityWebRequestAsyncOperation
        {
            public override bool isDone { get { return webRequest.finished; } }
        }

        private async Task Fetch()
        {
            byte[] body = null; bool ok = false;
            try
            {
                var target = Target();
                if (target.StartsWith("file://"))
                {
                    var path = Uri.UnescapeDataString(target.Substring("file://".Length));
                    if (File.Exists(path)) { body = File.ReadAllBytes(path); ok = true; result = Result.Success; responseCode = 200; }
                    else { result = Result.ConnectionError; error = "Cannot connect to destination host"; }
                }
                else if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    result = Result.ConnectionError; error = "Cannot resolve destination host";
                }
                else
                {
                    var message = new HttpRequestMessage(new HttpMethod(method), target);
                    if (form != null) message.Content = new FormUrlEncodedContent(form.fields);
                    using (var response = await client.SendAsync(message).ConfigureAwait(false))
                    {
                        body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        responseCode = (long)response.StatusCode;
                        ok = response.IsSuccessStatusCode;
                        result = ok ? Result.Success : Result.ProtocolError;
                        if (!ok) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host (" + e.GetType().Name + ")";
            }
            try { (downloadHandler ?? (downloadHandler = new DownloadHandlerBuffer())).Receive(body, ok); }
            catch (Exception e) { result = Result.DataProcessingError; error = e.Message; }
            // Fetch runs on a worker thread and writes result, error, responseCode and the handler
            // before this flag. Read them only once isDone is true.
            finished = true;
        }

        public void Dispose() { }
    }
}
