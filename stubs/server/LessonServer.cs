// Stand-in of the app's lesson server: serves the JSON tables, the lesson files, a licence server that always refuses, and user data kept in memory.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

/// <summary>
/// Answers the app's requests on a loopback port from files in a data directory. Start binds a free
/// port, retrying with a new one up to 20 times when binding fails, then a background thread
/// accepts requests and hands each to the thread pool. Handle parses the form body of requests to
/// /App/AppPhp/ for Answer and serves png, ogg or pdf files only from inside the Files folder, else
/// 404. Answer keeps user content and sessions in locked dictionaries, and for table pages filters
/// the JSON file by ders_id and, for some pages, bolum, rewriting each row with its listed number
/// fields (0 when missing) and string fields ("" when missing).
/// </summary>
public class LessonServer
{
    const string S = "|", TableFields = "ders_id,resim_metindir,olumlu,seceneksayisi,seviye,sira_no|bolum,resim,resim2,metin,soru,cevap,soru2,cevap2,diger,kelime,c1,c2,c3,c4,c5,c6,c7,c8,c9,c10,ses,soruses,cevapses,soru2ses,cevap2ses,kelimeses,metinses,s1,s2,s3,s4,s5,s6,s7,s8,s9,s10";
    static readonly Dictionary<string, string> Fields = new()
    {
        ["configs"] = "|remote_key,remote_value",
        ["categories"] = "kategori_id,sira_no,kilit|kategori_adi,gorunen_isim",
        ["menus"] = "kategori_id,menu_id,alt_menu_id,en_alt_menu_id,sira_no,icerik_id,kilit,durum,oyun,seviye|menu_adi,gorunen_isim",
        ["infos"] = "icerik_id,ders_id,kalip,sirali,giris_metin|klasor_adi,bolum,youtube_adres",
    };
    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly string dir;
    readonly Dictionary<string, string> content = new();
    readonly Dictionary<string, List<string>> sessions = new();
    HttpListener listener;

    public LessonServer(string dataDir = null) => dir = Path.GetFullPath(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
    public int Port { get; private set; }
    public string Url => "http://127.0.0.1:" + Port;

    public int Start(int port = 0)
    {
        for (int tries = 0; ; tries++)
        {
            int p = port;
            if (p == 0) { var t = new TcpListener(IPAddress.Loopback, 0); t.Start(); p = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); }
            var l = new HttpListener();
            l.Prefixes.Add($"http://127.0.0.1:{p}/");
            try { l.Start(); listener = l; Port = p; break; }
            catch (HttpListenerException) when (port == 0 && tries < 20) { l.Close(); }
        }
        var lis = listener;
        new Thread(() => { while (lis.IsListening) { try { var c = lis.GetContext(); ThreadPool.QueueUserWorkItem(_ => Handle(c)); } catch { } } }) { IsBackground = true }.Start();
        return Port;
    }

    public void Stop() { try { listener?.Stop(); listener?.Close(); } catch { } listener = null; }

    public IReadOnlyList<string> Sessions(string licenceKey) { lock (sessions) return sessions.TryGetValue(licenceKey ?? "", out var l) ? l.ToList() : new List<string>(); }

    void Handle(HttpListenerContext c)
    {
        var res = c.Response;
        try
        {
            string path = Uri.UnescapeDataString(c.Request.Url.AbsolutePath), type = "text/plain; charset=utf-8";
            byte[] body = null;
            if (path.StartsWith("/App/AppPhp/"))
            {
                var form = new Dictionary<string, string>();
                using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8))
                    foreach (var kv in r.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
                    {
                        int i = kv.IndexOf('=');
                        form[WebUtility.UrlDecode(i < 0 ? kv : kv[..i])] = i < 0 ? "" : WebUtility.UrlDecode(kv[(i + 1)..]);
                    }
                string text = Answer(path[12..], form);
                if (text != null) { body = Encoding.UTF8.GetBytes(text); if (text.StartsWith('[') || text.StartsWith('{')) type = "application/json; charset=utf-8"; }
            }
            else
            {
                var parts = path.Split('/', 5);
                string ext = Path.GetExtension(path).ToLowerInvariant(), files = Path.Combine(dir, "Files") + Path.DirectorySeparatorChar;
                if (c.Request.HttpMethod == "GET" && parts.Length == 5 && parts[0] == "" && parts[1] == "App" && parts[3] == "Files" && (ext == ".png" || ext == ".ogg" || ext == ".pdf"))
                {
                    string file = Path.GetFullPath(Path.Combine(files, parts[4]));
                    if (file.StartsWith(files) && File.Exists(file))
                    {
                        body = File.ReadAllBytes(file);
                        type = ext == ".png" ? "image/png" : ext == ".ogg" ? "audio/ogg" : "application/pdf";
                    }
                }
            }
            if (body == null) { res.StatusCode = 404; body = Encoding.UTF8.GetBytes("Not Found"); }
            res.ContentType = type;
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body);
        }
        catch (Exception e) { try { res.StatusCode = 500; res.OutputStream.Write(Encoding.UTF8.GetBytes(e.Message)); } catch { } }
        finally { try { res.Close(); } catch { } }
    }

    string Answer(string page, Dictionary<string, string> f)
    {
        string F(string name) => f.TryGetValue(name, out var v) ? v : "";
        bool english = F("LanguageField") == "";
        string key = F("LicenceKeyField"), table = F("TableNumberField"), id = F("LessonIdField"), part = F("ChaptureField");
        switch (page)
        {
            case "Register.php": case "Control.php": return "LISANSYOK";
            case "GetUserContent.php": lock (content) return content.TryGetValue(key, out var u) ? u : "{\"list\":[]}";
            case "AddUserContent.php": lock (content) content[key] = F("UserDataField"); return "KAYDEDILDI";
            case "AddUserSession.php":
                lock (sessions) { if (!sessions.TryGetValue(key, out var l)) sessions[key] = l = new List<string>(); l.Add(F("UserSessionDataField")); }
                return "KAYDEDILDI";
        }
        var (file, byPart) = page switch
        {
            "GetConfigs.php" => ("configs", (bool?)null),
            "GetCatagories.php" => ("categories", null),
            "GetMenus.php" when table is "1" or "2" or "3" => ("menus" + table, null),
            "GetMenus.php" => ("", null),
            "GetInfo.php" => ("infos", null),
            "GetLesson.php" when table is "1" or "2" or "3" => ("table" + table, true),
            "GetLesson.php" => ("", null),
            "GetTest.php" => ("test", false),
            "GetOpenEnded.php" => ("openended", false),
            "GetIrregularVerbs.php" => ("irregularverbs", false),
            "GetOralTencePractice.php" => ("oraltencepractice", false),
            "GetPlus.php" => ("plus", true),
            _ => (null, null),
        };
        if (file == null) return null;
        if (!english || file == "") return "[]";
        var rows = new JsonArray();
        string[] schema = (Fields.TryGetValue(file.TrimEnd('1', '2', '3'), out var s) ? s : TableFields).Split(S);
        foreach (var node in JsonNode.Parse(File.ReadAllText(Path.Combine(dir, file + ".json"))).AsArray())
        {
            var row = node.AsObject();
            if (byPart != null && ((int?)row["ders_id"] + "" != id || (byPart == true && (string)row["bolum"] != part))) continue;
            var o = new JsonObject();
            foreach (var n in schema[0].Split(',', StringSplitOptions.RemoveEmptyEntries)) o[n] = row[n]?.DeepClone() ?? 0;
            foreach (var n in schema[1].Split(',')) o[n] = row[n] is JsonValue v && v.TryGetValue(out string t) ? t : row[n]?.ToJsonString(Json) ?? "";
            rows.Add(o);
        }
        return rows.ToJsonString(Json);
    }
}
