// Stands in for the maker's web service: the HTTP listener, routing, request parsing, file serving.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>
    /// The whole service: routes + state. Each part file registers its routes in its own partial method
    /// (RegisterAccount, RegisterDesigns, RegisterProducts, RegisterRenders, RegisterQuotations); a part that is
    /// not there is simply left out.
    /// </summary>
    public sealed partial class Service
    {
        public Store Store;
        public readonly int Port;
        /// <summary>"http://127.0.0.1:&lt;port&gt;".</summary>
        public readonly string BaseUrl;
        /// <summary>The catalogue's structure: Data/seed.json (sections "categories", "menus", "products", …);
        /// a seed.json in the data folder, when present, is used instead of the one that ships.</summary>
        public JObject Seed;
        /// <summary>Every console line the service writes (request log, verification codes), for a test in the same process.</summary>
        public event Action<string> ConsoleLine;

        readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>>(StringComparer.OrdinalIgnoreCase);
        HttpListener listener;
        Thread loop;
        volatile bool running;

        /// <summary>The most recently started service in this process (used by the static test hooks).</summary>
        public static Service Current { get; private set; }

        partial void RegisterAccount();
        partial void RegisterDesigns();
        partial void RegisterProducts();
        partial void RegisterRenders();
        partial void RegisterQuotations();
        partial void RegisterMore();

        Service(int port, string dataFolder)
        {
            Port = port;
            BaseUrl = "http://127.0.0.1:" + port;
            Store = new Store(dataFolder, BaseUrl);
            Seed = LoadSeed(Store.Folder);
            RegisterAccount();
            RegisterDesigns();
            RegisterProducts();
            RegisterRenders();
            RegisterQuotations();
            RegisterMore();
        }

        static JObject LoadSeed(string dataFolder)
        {
            var own = Path.Combine(dataFolder, "seed.json");
            if (File.Exists(own)) return JObject.Parse(File.ReadAllText(own, Encoding.UTF8));
            var beside = Path.Combine(Path.GetDirectoryName(typeof(Service).Assembly.Location) ?? ".", "Data", "seed.json");
            if (File.Exists(beside)) return JObject.Parse(File.ReadAllText(beside, Encoding.UTF8));
            using (var s = typeof(Service).Assembly.GetManifestResourceStream("StandInServer.seed.json"))
            {
                if (s != null) using (var r = new StreamReader(s, Encoding.UTF8)) return JObject.Parse(r.ReadToEnd());
            }
            return new JObject { ["categories"] = new JArray(), ["menus"] = new JArray(), ["products"] = new JArray() };
        }

        /// <summary>A section of the seed as an array (empty when absent).</summary>
        public JArray SeedArray(string section) => Seed[section] as JArray ?? new JArray();

        /// <summary>Registers a handler for a full path, e.g. "/api/AngellService/GetCustomerInfo" (case-insensitive).</summary>
        public void Route(string path, Func<Request, object> handler)
        {
            if (routes.ContainsKey(path)) Console.WriteLine("warning: route registered twice (the later one answers): " + path);
            routes[path] = handler;
        }

        /// <summary>Starts listening on http://127.0.0.1:&lt;port&gt;/ and returns the running service
        /// (port 0: a free port is picked; read it from Port / BaseUrl).</summary>
        public static Service Start(int port, string dataFolder)
        {
            if (port == 0) port = FreePort();
            var s = new Service(port, dataFolder);
            s.listener = new HttpListener();
            s.listener.Prefixes.Add(s.BaseUrl + "/");
            s.listener.Start();
            s.running = true;
            s.loop = new Thread(s.Loop) { IsBackground = true, Name = "StandInServer" };
            s.loop.Start();
            Current = s;
            s.Say("stand-in web service listening on " + s.BaseUrl + "/  data: " + s.Store.Folder);
            return s;
        }

        static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        public void Stop()
        {
            running = false;
            try { listener?.Stop(); listener?.Close(); } catch { }
            if (Current == this) Current = null;
        }

        /// <summary>Writes one line on the console (and to ConsoleLine listeners).</summary>
        public void Say(string line)
        {
            lock (routes) Console.WriteLine(line);
            try { ConsoleLine?.Invoke(line); } catch { }
        }

        void Loop()
        {
            while (running)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { if (!running) return; continue; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        /// <summary>The URL of a blank PNG of the given size, served by this service (a render result: there is no renderer).</summary>
        public string BlankImageUrl(int width, int height) => BaseUrl + "/blank/" + Math.Max(1, width) + "x" + Math.Max(1, height) + ".png";

        void Handle(HttpListenerContext ctx)
        {
            var watch = Stopwatch.StartNew();
            int status = 200;
            string note = "";
            Request req = null;
            try
            {
                req = Parse(ctx.Request);
                note = "";
                object result;
                if (TryServeFile(req, out var bytes, out var type))
                {
                    Write(ctx.Response, 200, bytes, type);
                }
                else if (FindRoute(req.Path, out var handler))
                {
                    int cid = CustomerIdOf(req);
                    if (cid != 0) note = "customer " + cid;
                    result = handler(req);
                    WriteResult(ctx.Response, result);
                    if (result is JObject jo && jo.Value<bool?>("IsOperationSuccess") == false)
                        note += (note.Length > 0 ? ", " : "") + "refused: " + jo.Value<string>("ErrorMessage");
                }
                else
                {
                    status = 404;
                    note = "no such endpoint";
                    Write(ctx.Response, 404, Encoding.UTF8.GetBytes("Not found: " + req.Path), "text/plain; charset=utf-8");
                }
            }
            catch (Exception e)
            {
                status = 500;
                note = e.GetType().Name + ": " + e.Message;
                try { Write(ctx.Response, 500, Encoding.UTF8.GetBytes(Reply.Fail(e.Message).ToString(Formatting.None)), "application/json; charset=utf-8"); } catch { }
            }
            Say(string.Format("{0:HH:mm:ss} {1} {2} -> {3} ({4} ms){5}", DateTime.Now, ctx.Request.HttpMethod,
                req?.Path ?? ctx.Request.Url.AbsolutePath, status, watch.ElapsedMilliseconds, note.Length > 0 ? " " + note : ""));
        }

        bool FindRoute(string path, out Func<Request, object> handler)
        {
            if (routes.TryGetValue(path, out handler)) return true;
            if (!path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase) && routes.TryGetValue("/api" + path, out handler)) return true;
            return false;
        }

        bool TryServeFile(Request req, out byte[] bytes, out string type)
        {
            bytes = null; type = null;
            if (!string.Equals(req.Method, "GET", StringComparison.OrdinalIgnoreCase) && !string.Equals(req.Method, "HEAD", StringComparison.OrdinalIgnoreCase)) return false;
            if (req.Path.StartsWith("/files/", StringComparison.Ordinal))
            {
                var rel = string.Join("/", req.Path.Substring(7).Split('/').Select(Uri.UnescapeDataString));
                var f = Store.FilePath(rel);
                if (f == null) return false;
                bytes = File.ReadAllBytes(f);
                type = ContentTypeOf(f);
                return true;
            }
            if (req.Path.StartsWith("/blank/", StringComparison.Ordinal))
            {
                var name = Path.GetFileNameWithoutExtension(req.Path.Substring(7));
                var wh = name.Split('x');
                if (wh.Length == 2 && int.TryParse(wh[0], out var w) && int.TryParse(wh[1], out var h))
                {
                    bytes = Png.Blank(w, h);
                    type = "image/png";
                    return true;
                }
            }
            return false;
        }

        static string ContentTypeOf(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".json": return "application/json; charset=utf-8";
                case ".txt": return "text/plain; charset=utf-8";
                case ".zip": return "application/zip";
                case ".xlsx": return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                case ".pdf": return "application/pdf";
                default: return "application/octet-stream";
            }
        }

        static readonly System.Text.RegularExpressions.Regex OwnFileUrl =
            new System.Text.RegularExpressions.Regex(@"http://127\.0\.0\.1:\d+/(?=(files|blank)/)");

        /// <summary>URLs of files this service saved earlier (possibly while it ran on another port) point at the current port.</summary>
        string CurrentUrls(string json) => OwnFileUrl.Replace(json, BaseUrl + "/");

        void WriteResult(HttpListenerResponse resp, object result)
        {
            switch (result)
            {
                case null:
                    Write(resp, 200, new byte[0], "text/plain");
                    break;
                case byte[] b:
                    bool png = b.Length > 8 && b[0] == 137 && b[1] == 80 && b[2] == 78 && b[3] == 71;
                    Write(resp, 200, b, png ? "image/png" : "application/octet-stream");
                    break;
                case string s:
                    var t = s.TrimStart();
                    bool json = t.StartsWith("{") || t.StartsWith("[");
                    Write(resp, 200, Encoding.UTF8.GetBytes(json ? CurrentUrls(s) : s), json ? "application/json; charset=utf-8" : "text/plain; charset=utf-8");
                    break;
                case JToken j:
                    Write(resp, 200, Encoding.UTF8.GetBytes(CurrentUrls(j.ToString(Formatting.None))), "application/json; charset=utf-8");
                    break;
                default:
                    Write(resp, 200, Encoding.UTF8.GetBytes(CurrentUrls(JsonConvert.SerializeObject(result))), "application/json; charset=utf-8");
                    break;
            }
        }

        static void Write(HttpListenerResponse resp, int status, byte[] body, string type)
        {
            resp.StatusCode = status;
            resp.ContentType = type;
            resp.ContentLength64 = body.Length;
            resp.OutputStream.Write(body, 0, body.Length);
            resp.OutputStream.Close();
        }

        /// <summary>CustomerID / CutomerID / LoginCustomID (any letter case) from the body or form; 0 when none.</summary>
        public int CustomerIdOf(Request r)
        {
            foreach (var n in new[] { "CustomerID", "CutomerID", "LoginCustomID", "LoginCustomerID", "CustomID" })
            {
                int v = r.Int(n);
                if (v != 0) return v;
            }
            return 0;
        }

        // ---- request parsing ----

        Request Parse(HttpListenerRequest hr)
        {
            var req = new Request
            {
                Path = hr.Url.AbsolutePath,
                Method = hr.HttpMethod,
                BaseUrl = BaseUrl,
            };
            foreach (string k in hr.Headers.AllKeys) req.Headers[k] = hr.Headers[k];
            foreach (var kv in ParseUrlEncoded(hr.Url.Query.TrimStart('?'))) req.Query[kv.Key] = kv.Value;
            byte[] body;
            using (var ms = new MemoryStream()) { hr.InputStream.CopyTo(ms); body = ms.ToArray(); }
            req.Body = body;
            var ctype = hr.ContentType ?? "";
            if (body.Length == 0) return req;
            if (ctype.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
            {
                ParseMultipart(req, body, Boundary(ctype));
            }
            else if (ctype.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                foreach (var kv in ParseUrlEncoded(Encoding.UTF8.GetString(body))) req.Form[kv.Key] = kv.Value;
            }
            else
            {
                var text = Encoding.UTF8.GetString(body).Trim().TrimStart('\uFEFF');
                if (text.StartsWith("{")) req.Json = TryObject(text);
                else if (text.Contains("=") && !ctype.Contains("json"))
                    foreach (var kv in ParseUrlEncoded(text)) req.Form[kv.Key] = kv.Value;
            }
            if (req.Json == null)
            {
                // a form field holding JSON (e.g. akservice UploadFeedBack's FeedbackJson); "dto" first
                if (req.Form.TryGetValue("dto", out var dto)) req.Json = TryObject(dto);
                if (req.Json == null)
                    foreach (var v in req.Form.Values)
                        if (v != null && v.TrimStart().StartsWith("{") && (req.Json = TryObject(v)) != null) break;
            }
            return req;
        }

        static JObject TryObject(string text)
        {
            try { return JObject.Parse(text); } catch { return null; }
        }

        static Dictionary<string, string> ParseUrlEncoded(string s)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(s)) return d;
            foreach (var pair in s.Split('&'))
            {
                if (pair.Length == 0) continue;
                int i = pair.IndexOf('=');
                string k = i < 0 ? pair : pair.Substring(0, i), v = i < 0 ? "" : pair.Substring(i + 1);
                d[Unescape(k)] = Unescape(v);
            }
            return d;
        }

        static string Unescape(string s)
        {
            try { return Uri.UnescapeDataString(s.Replace('+', ' ')); } catch { return s; }
        }

        static string Boundary(string contentType)
        {
            foreach (var p in contentType.Split(';'))
            {
                var t = p.Trim();
                if (t.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase)) return t.Substring(9).Trim('"');
            }
            return null;
        }

        static void ParseMultipart(Request req, byte[] body, string boundary)
        {
            if (string.IsNullOrEmpty(boundary)) return;
            var delim = Encoding.ASCII.GetBytes("--" + boundary);
            int pos = IndexOf(body, delim, 0);
            while (pos >= 0)
            {
                int start = pos + delim.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break; // closing boundary
                if (start + 1 < body.Length && body[start] == '\r' && body[start + 1] == '\n') start += 2;
                else if (start < body.Length && body[start] == '\n') start += 1;
                int next = IndexOf(body, delim, start);
                if (next < 0) next = body.Length;
                int end = next;
                if (end >= 2 && body[end - 2] == '\r' && body[end - 1] == '\n') end -= 2;
                else if (end >= 1 && body[end - 1] == '\n') end -= 1;
                ParsePart(req, body, start, Math.Max(start, end));
                if (next >= body.Length) break;
                pos = next;
            }
        }

        static void ParsePart(Request req, byte[] body, int start, int end)
        {
            var sep = Encoding.ASCII.GetBytes("\r\n\r\n");
            int h = IndexOf(body, sep, start);
            int dataStart;
            if (h < 0 || h > end)
            {
                var sep2 = Encoding.ASCII.GetBytes("\n\n");
                h = IndexOf(body, sep2, start);
                if (h < 0 || h > end) return;
                dataStart = h + 2;
            }
            else dataStart = h + 4;
            var headerText = Encoding.UTF8.GetString(body, start, h - start);
            string name = null, fileName = null, ctype = null;
            foreach (var line in headerText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int c = line.IndexOf(':');
                if (c < 0) continue;
                var key = line.Substring(0, c).Trim();
                var val = line.Substring(c + 1).Trim();
                if (key.Equals("Content-Disposition", StringComparison.OrdinalIgnoreCase))
                {
                    name = HeaderParam(val, "name");
                    fileName = HeaderParam(val, "filename");
                }
                else if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) ctype = val;
            }
            var data = new byte[Math.Max(0, end - dataStart)];
            if (data.Length > 0) Buffer.BlockCopy(body, dataStart, data, 0, data.Length);
            if (fileName != null)
                req.Files.Add(new UploadedFile { Name = name ?? Path.GetFileNameWithoutExtension(fileName), FileName = fileName, ContentType = ctype, Data = data });
            else if (name != null)
            {
                var text = Encoding.UTF8.GetString(data);
                req.Form[name] = text;
                if (name.Equals("dto", StringComparison.OrdinalIgnoreCase)) req.Json = TryObject(text);
            }
        }

        static string HeaderParam(string header, string param)
        {
            foreach (var p in header.Split(';'))
            {
                var t = p.Trim();
                if (t.StartsWith(param + "=", StringComparison.OrdinalIgnoreCase))
                    return t.Substring(param.Length + 1).Trim().Trim('"');
            }
            return null;
        }

        static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = Math.Max(0, from); i <= hay.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && hay[i + j] == needle[j]) j++;
                if (j == needle.Length) return i;
            }
            return -1;
        }
    }
}
