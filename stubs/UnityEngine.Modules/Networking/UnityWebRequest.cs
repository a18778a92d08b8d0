// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityWebRequestAsyncOperation
// (UnityWebRequestModule). Requests are real: HTTP through System.Net.HttpWebRequest on a worker
// thread, file:// URLs read from disk; the body is handed to the download handler and the request
// finished on the frame loop (StandIn.Engine.Post), so isDone turns true on a later frame and a
// coroutine yielding the async operation resumes then. There is no network here: a host name is only
// reached when STANDIN_HOSTS maps it to an address on this machine (see StandIn.WebHosts; https
// becomes http for mapped hosts); loopback addresses are reached directly; any other host gives a
// ConnectionError ("Cannot resolve destination host").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest webRequest { get; set; }

        internal void Complete() { Finish(); }

        internal void Progress(float p) { progress = p; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        internal const string kHttpVerbGET = "GET";
        internal const string kHttpVerbHEAD = "HEAD";
        internal const string kHttpVerbPOST = "POST";
        internal const string kHttpVerbPUT = "PUT";

        private string m_Url;
        private string m_Method = kHttpVerbGET;
        private readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> m_ResponseHeaders;
        private DownloadHandler m_DownloadHandler;
        private UploadHandler m_UploadHandler;
        private int m_Timeout;
        private int m_RedirectLimit = 32;
        private long m_ResponseCode;
        private string m_Error;
        private Result m_Result = Result.InProgress;
        private bool m_IsDone;
        private bool m_Sent;
        private bool m_Disposed;
        private ulong m_DownloadedBytes;
        private ulong m_UploadedBytes;
        private bool m_HasBody;
        private UnityWebRequestAsyncOperation m_Operation;
        private volatile bool m_AbortRequested;
        private volatile bool m_TimedOut;
        private volatile HttpWebRequest m_Http;

        static UnityWebRequest()
        {
            // the player's HTTP stack runs many requests to one host at once (.NET's default is 2)
            if (ServicePointManager.DefaultConnectionLimit < 64) ServicePointManager.DefaultConnectionLimit = 64;
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        internal UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        /// <summary>POST of a form: its encoded body and Content-Type.</summary>
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, kHttpVerbPOST);
            byte[] data = formData == null ? null : formData.data;
            if (data != null && data.Length == 0) data = null;
            if (data != null) request.uploadHandler = new UploadHandlerRaw(data);
            request.downloadHandler = new DownloadHandlerBuffer();
            if (formData != null)
            {
                foreach (var header in formData.headers) request.SetRequestHeader(header.Key, header.Value);
            }
            return request;
        }

        /// <summary>40 random ASCII letters and digits.</summary>
        public static byte[] GenerateBoundary()
        {
            const string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            var boundary = new byte[40];
            var bytes = new byte[40];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            for (int i = 0; i < 40; i++) boundary[i] = (byte)chars[bytes[i] % chars.Length];
            return boundary;
        }

        /// <summary>
        /// The sections as multipart/form-data parts, each introduced by CRLF "--" boundary CRLF and its
        /// headers; the closing delimiter is not written (the caller adds it).
        /// </summary>
        public static byte[] SerializeFormSections(List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            if (multipartFormSections == null || multipartFormSections.Count == 0) return null;
            byte[] crlf = Encoding.UTF8.GetBytes("\r\n");
            byte[] dDash = Encoding.ASCII.GetBytes("--");
            var ms = new MemoryStream();
            foreach (var section in multipartFormSections)
            {
                var header = new StringBuilder("Content-Disposition: form-data");
                if (!string.IsNullOrEmpty(section.sectionName)) header.Append("; name=\"").Append(section.sectionName).Append('"');
                if (!string.IsNullOrEmpty(section.fileName)) header.Append("; filename=\"").Append(section.fileName).Append('"');
                header.Append("\r\n");
                if (!string.IsNullOrEmpty(section.contentType)) header.Append("Content-Type: ").Append(section.contentType).Append("\r\n");
                ms.Write(crlf, 0, crlf.Length);
                ms.Write(dDash, 0, dDash.Length);
                ms.Write(boundary, 0, boundary.Length);
                ms.Write(crlf, 0, crlf.Length);
                byte[] h = Encoding.UTF8.GetBytes(header.ToString());
                ms.Write(h, 0, h.Length);
                ms.Write(crlf, 0, crlf.Length);
                byte[] d = section.sectionData ?? new byte[0];
                ms.Write(d, 0, d.Length);
            }
            return ms.ToArray();
        }

        internal static T GetCheckedDownloader<T>(UnityWebRequest www) where T : DownloadHandler
        {
            if (www == null) throw new NullReferenceException("Cannot get content from a null UnityWebRequest object");
            if (!www.isDone) throw new InvalidOperationException("Cannot get content from an unfinished UnityWebRequest object");
            if (www.result == Result.ProtocolError) throw new InvalidOperationException(www.error);
            var handler = www.downloadHandler as T;
            if (handler == null) throw new InvalidOperationException("The UnityWebRequest's download handler is not a " + typeof(T).Name);
            return handler;
        }

        // ---------- properties ----------

        private void CheckModifiable()
        {
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its properties cannot be modified");
        }

        public string url
        {
            get { return m_Url; }
            internal set { CheckModifiable(); m_Url = value; }
        }

        internal string method
        {
            set
            {
                CheckModifiable();
                if (string.IsNullOrEmpty(value)) throw new ArgumentException("Cannot set a UnityWebRequest's method to an empty or null string");
                m_Method = value.ToUpperInvariant();
            }
        }

        public DownloadHandler downloadHandler
        {
            get { return m_DownloadHandler; }
            set { CheckModifiable(); m_DownloadHandler = value; }
        }

        public UploadHandler uploadHandler
        {
            get { return m_UploadHandler; }
            set { CheckModifiable(); m_UploadHandler = value; }
        }

        /// <summary>Seconds before the request fails with "Request timeout"; 0: no limit.</summary>
        public int timeout
        {
            set { CheckModifiable(); m_Timeout = Math.Max(0, value); }
        }

        [Obsolete("HTTP/2 and many HTTP/1.1 servers don't support chunked transfer; the stand-in lets the HTTP stack decide")]
        public bool chunkedTransfer { get; set; }

        public bool disposeDownloadHandlerOnDispose { internal get; set; } = true;

        internal bool disposeUploadHandlerOnDispose { get; } = true;

        public bool isDone { get { return m_IsDone; } }

        public Result result { get { return m_Result; } }

        public string error { get { return m_Error; } }

        public long responseCode { get { return m_ResponseCode; } }

        public ulong downloadedBytes { get { return m_DownloadedBytes; } }

        internal bool HasBody { get { return m_HasBody; } }

        public void SetRequestHeader(string name, string value)
        {
            CheckModifiable();
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            if (value == null) throw new ArgumentException("Cannot set a Request header with a null");
            m_RequestHeaders[name] = value;
        }

        /// <summary>The value of a request header set with SetRequestHeader; null if unset.</summary>
        public string GetRequestHeader(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot get a Request Header with a null or empty name");
            string v;
            return m_RequestHeaders.TryGetValue(name, out v) ? v : null;
        }

        // ---------- sending ----------

        /// <summary>Starts the request; the returned operation is done (on a later frame) when the response is in.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Disposed) throw new ObjectDisposedException("UnityWebRequest");
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its properties cannot be modified");
            m_Sent = true;
            m_Operation = new UnityWebRequestAsyncOperation { webRequest = this };
            if (string.IsNullOrEmpty(m_Url))
            {
                Complete(Result.ConnectionError, "Cannot connect to destination host", 0, null);
                return m_Operation;
            }
            var thread = new Thread(Run) { IsBackground = true, Name = "UnityWebRequest " + m_Url };
            StandIn.WebHosts.RequestStarted();
            thread.Start();
            return m_Operation;
        }

        [Obsolete("Use SendWebRequest. It returns a UnityWebRequestAsyncOperation which contains a reference to the WebRequest object.")]
        public AsyncOperation Send() { return SendWebRequest(); }

        /// <summary>Stops the request: it is done at once with ConnectionError "Request aborted".</summary>
        public void Abort()
        {
            if (!m_Sent || m_IsDone) return;
            m_AbortRequested = true;
            var http = m_Http;
            if (http != null) { try { http.Abort(); } catch (Exception) { } }
            Complete(Result.ConnectionError, "Request aborted", m_ResponseCode, m_ResponseHeaders);
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            if (m_Sent && !m_IsDone) Abort();
            m_Disposed = true;
            if (disposeDownloadHandlerOnDispose && m_DownloadHandler != null) m_DownloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && m_UploadHandler != null) m_UploadHandler.Dispose();
        }

        internal void SetDataProcessingError(string message)
        {
            m_Result = Result.DataProcessingError;
            m_Error = message;
        }

        // Runs on the frame loop: finishes the request once.
        private void Complete(Result result, string error, long code, Dictionary<string, string> headers)
        {
            if (m_IsDone) return;
            m_Result = result;
            m_Error = error;
            m_ResponseCode = code;
            m_ResponseHeaders = headers;
            if (m_UploadHandler != null) m_UploadHandler.progress = 1f;
            if (m_DownloadHandler != null)
            {
                try { m_DownloadHandler.OnComplete(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
            m_IsDone = true;
            m_Operation.Complete();
        }

        private void Post(Action action)
        {
            StandIn.Engine.Post(action);
        }

        private void PostComplete(Result result, string error, long code, Dictionary<string, string> headers)
        {
            Post(() => Complete(result, error, code, headers));
        }

        // Runs on the frame loop: hands a chunk of the body to the download handler.
        private void Deliver(byte[] chunk)
        {
            if (m_IsDone) return;
            m_HasBody = true;
            m_DownloadedBytes += (ulong)chunk.Length;
            if (m_DownloadHandler != null)
            {
                bool more;
                try { more = m_DownloadHandler.OnData(chunk); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (!more) Abort();
            }
            if (m_DownloadHandler != null) m_Operation.Progress(m_DownloadHandler.ProgressInternal());
        }

        private void DeliverLength(ulong length)
        {
            if (m_IsDone || m_DownloadHandler == null) return;
            try { m_DownloadHandler.OnContentLength(length); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Worker thread.
        private void Run()
        {
            try
            {
                string target = m_Url.Trim();
                string lower = target.ToLowerInvariant();
                if (lower.StartsWith("file:") || (!lower.Contains("://") && Path.IsPathRooted(target)))
                {
                    RunFile(target);
                    return;
                }
                if (!lower.Contains("://")) target = "http://" + target;
                Uri uri;
                if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                {
                    PostComplete(Result.ConnectionError, "Cannot connect to destination host", 0, null);
                    return;
                }
                Uri mapped = StandIn.WebHosts.Resolve(uri);
                if (mapped == null)
                {
                    PostComplete(Result.ConnectionError, "Cannot resolve destination host", 0, null);
                    return;
                }
                RunHttp(mapped);
            }
            catch (Exception e)
            {
                PostComplete(Result.ConnectionError, e.Message, 0, null);
            }
            finally
            {
                StandIn.WebHosts.RequestEnded();
            }
        }

        private void RunFile(string target)
        {
            string path = target;
            if (target.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                Uri u;
                if (Uri.TryCreate(target, UriKind.Absolute, out u) && u.IsFile) path = Uri.UnescapeDataString(u.LocalPath);
                else path = target.Substring(target.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? 7 : 5);
            }
            if (!File.Exists(path))
            {
                PostComplete(Result.ConnectionError, "Cannot connect to destination host", 0, null);
                return;
            }
            byte[] bytes = File.ReadAllBytes(path);
            ulong length = (ulong)bytes.Length;
            Post(() => DeliverLength(length));
            const int chunkSize = 1 << 16;
            for (int off = 0; off < bytes.Length && !m_AbortRequested; off += chunkSize)
            {
                int n = Math.Min(chunkSize, bytes.Length - off);
                var chunk = new byte[n];
                Buffer.BlockCopy(bytes, off, chunk, 0, n);
                Post(() => Deliver(chunk));
            }
            PostComplete(Result.Success, null, 200, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "Content-Length", bytes.Length.ToString() } });
        }

        private void RunHttp(Uri target)
        {
            var http = (HttpWebRequest)WebRequest.Create(target);
            http.Method = m_Method;
            http.AllowAutoRedirect = m_RedirectLimit > 0;
            if (m_RedirectLimit > 0) http.MaximumAutomaticRedirections = m_RedirectLimit;
            http.KeepAlive = true;
            http.Proxy = null;
            http.Timeout = Timeout.Infinite;
            http.ReadWriteTimeout = Timeout.Infinite;
            http.ServicePoint.Expect100Continue = false;
            http.UserAgent = "UnityPlayer/2020.3 (UnityWebRequest/1.0, libcurl/7.75.0-DEV)";
            foreach (var h in m_RequestHeaders) SetHeader(http, h.Key, h.Value);
            m_Http = http;
            if (m_AbortRequested) return;

            Timer timer = null;
            if (m_Timeout > 0)
            {
                timer = new Timer(_ =>
                {
                    m_TimedOut = true;
                    try { http.Abort(); } catch (Exception) { }
                }, null, m_Timeout * 1000L, Timeout.Infinite);
            }
            try
            {
                byte[] body = m_UploadHandler != null ? m_UploadHandler.data : null;
                if (body != null)
                {
                    if (!m_RequestHeaders.ContainsKey("Content-Type"))
                        http.ContentType = m_UploadHandler.contentType ?? "application/octet-stream";
                    http.ContentLength = body.Length;
                    using (var rs = http.GetRequestStream())
                    {
                        const int chunk = 1 << 16;
                        for (int off = 0; off < body.Length; off += chunk)
                        {
                            int n = Math.Min(chunk, body.Length - off);
                            rs.Write(body, off, n);
                            m_UploadedBytes = (ulong)(off + n);
                            m_UploadHandler.progress = (off + n) / (float)body.Length;
                        }
                    }
                }
                else if (m_Method == kHttpVerbPOST || m_Method == kHttpVerbPUT)
                {
                    http.ContentLength = 0;
                }

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)http.GetResponse();
                }
                catch (WebException we)
                {
                    response = we.Response as HttpWebResponse;
                    if (response == null) throw;
                }
                using (response)
                {
                    long code = (long)response.StatusCode;
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string key in response.Headers.AllKeys) headers[key] = response.Headers[key];
                    // only a charset the response names (HttpWebResponse.CharacterSet would say ISO-8859-1 for bare text/*)
                    string charset = null;
                    string ctype = response.ContentType ?? "";
                    int ci = ctype.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                    if (ci >= 0) charset = ctype.Substring(ci + 8).Split(';')[0].Trim().Trim('"');
                    Post(() => { if (m_DownloadHandler != null) m_DownloadHandler.m_Charset = charset; });
                    if (response.ContentLength >= 0)
                    {
                        ulong len = (ulong)response.ContentLength;
                        Post(() => DeliverLength(len));
                    }
                    if (m_Method != kHttpVerbHEAD)
                    {
                        using (var stream = response.GetResponseStream())
                        {
                            var buffer = new byte[1 << 16];
                            int read;
                            while (!m_AbortRequested && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                var chunk = new byte[read];
                                Buffer.BlockCopy(buffer, 0, chunk, 0, read);
                                Post(() => Deliver(chunk));
                            }
                        }
                    }
                    if (m_AbortRequested) return;
                    if (code >= 400)
                    {
                        string reason = response.StatusDescription;
                        if (string.IsNullOrEmpty(reason)) reason = ((HttpStatusCode)code).ToString();
                        PostComplete(Result.ProtocolError, "HTTP/1.1 " + code + " " + reason, code, headers);
                    }
                    else
                    {
                        PostComplete(Result.Success, null, code, headers);
                    }
                }
            }
            catch (Exception e)
            {
                if (m_TimedOut) PostComplete(Result.ConnectionError, "Request timeout", 0, null);
                else if (m_AbortRequested) return;
                else PostComplete(Result.ConnectionError, ConnectionErrorText(e), 0, null);
            }
            finally
            {
                if (timer != null) timer.Dispose();
            }
        }

        private static string ConnectionErrorText(Exception e)
        {
            var we = e as WebException;
            if (we == null) return e.Message;
            switch (we.Status)
            {
                case WebExceptionStatus.NameResolutionFailure: return "Cannot resolve destination host";
                case WebExceptionStatus.ConnectFailure: return "Cannot connect to destination host";
                case WebExceptionStatus.Timeout: return "Request timeout";
                case WebExceptionStatus.TrustFailure:
                case WebExceptionStatus.SecureChannelFailure: return "Unable to complete SSL connection";
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.ReceiveFailure: return "Receiving data failed";
                case WebExceptionStatus.SendFailure: return "Sending data failed";
                default: return we.Message;
            }
        }

        private static void SetHeader(HttpWebRequest http, string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "content-type": http.ContentType = value; break;
                case "accept": http.Accept = value; break;
                case "user-agent": http.UserAgent = value; break;
                case "referer": http.Referer = value; break;
                case "content-length": break;
                case "host": break;
                case "connection":
                    if (value.Equals("close", StringComparison.OrdinalIgnoreCase)) http.KeepAlive = false;
                    break;
                case "expect": break;
                case "transfer-encoding":
                    if (value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0) http.SendChunked = true;
                    break;
                case "if-modified-since":
                    DateTime d;
                    if (DateTime.TryParse(value, out d)) http.IfModifiedSince = d;
                    break;
                case "date":
                    DateTime dd;
                    if (DateTime.TryParse(value, out dd)) http.Date = dd;
                    break;
                case "range":
                    // "bytes=from-" or "bytes=from-to"
                    string spec = value.Trim();
                    if (spec.StartsWith("bytes=", StringComparison.OrdinalIgnoreCase))
                    {
                        string[] parts = spec.Substring(6).Split('-');
                        long from, to;
                        if (parts.Length == 2 && long.TryParse(parts[0], out from))
                        {
                            if (long.TryParse(parts[1], out to)) http.AddRange(from, to);
                            else http.AddRange(from);
                        }
                    }
                    break;
                default:
                    http.Headers[name] = value;
                    break;
            }
        }
    }
}
