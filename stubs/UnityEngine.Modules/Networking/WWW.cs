// Stand-in for UnityEngine.WWW (UnityWebRequestWWWModule): the old download object, here a
// UnityWebRequest GET underneath (real HTTP / file reads, host mapping as in StandIn.WebHosts). A
// coroutine that yields it waits until it is done; text, bytes and texture give the body.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    [Obsolete("Use UnityWebRequest, a fully featured replacement which is more efficient and has additional features")]
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest _uwr;

        public WWW(string url)
        {
            _uwr = UnityWebRequest.Get(url);
            _uwr.SendWebRequest();
        }

        public bool isDone { get { return _uwr.isDone; } }

        /// <summary>Null on success; the connection error, or "code reason" for an HTTP error status.</summary>
        public string error
        {
            get
            {
                if (!_uwr.isDone) return null;
                if (_uwr.result == UnityWebRequest.Result.ConnectionError) return _uwr.error;
                if (_uwr.responseCode >= 400)
                {
                    string e = _uwr.error ?? "";
                    const string prefix = "HTTP/1.1 ";
                    return e.StartsWith(prefix) ? e.Substring(prefix.Length) : _uwr.responseCode.ToString();
                }
                if (_uwr.result == UnityWebRequest.Result.DataProcessingError) return _uwr.error;
                return null;
            }
        }

        /// <summary>The body (empty until done).</summary>
        public byte[] bytes
        {
            get
            {
                if (!WaitUntilDoneIfPossible()) return new byte[0];
                if (_uwr.result == UnityWebRequest.Result.ConnectionError) return new byte[0];
                var dh = _uwr.downloadHandler;
                return dh == null ? new byte[0] : (dh.data ?? new byte[0]);
            }
        }

        /// <summary>The body as text (UTF-8 unless the response names a charset).</summary>
        public string text
        {
            get
            {
                if (!WaitUntilDoneIfPossible()) return "";
                if (_uwr.result == UnityWebRequest.Result.ConnectionError) return "";
                var dh = _uwr.downloadHandler;
                return dh == null ? "" : (dh.text ?? "");
            }
        }

        /// <summary>A new texture decoded from the body each time it is read (null without a body).</summary>
        public Texture2D texture { get { return CreateTextureFromDownloadedData(false); } }

        private Texture2D CreateTextureFromDownloadedData(bool markNonReadable)
        {
            if (!WaitUntilDoneIfPossible()) return new Texture2D(2, 2);
            if (_uwr.result == UnityWebRequest.Result.ConnectionError) return null;
            var dh = _uwr.downloadHandler;
            byte[] data = dh == null ? null : dh.data;
            if (data == null || data.Length == 0) return null;
            var tex = new Texture2D(2, 2);
            tex.LoadImage(data, markNonReadable);
            return tex;
        }

        /// <summary>Unfinished downloads give empty results (with an error log), as Unity's WWW does.</summary>
        private bool WaitUntilDoneIfPossible()
        {
            if (_uwr.isDone) return true;
            Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true.");
            return false;
        }

        public override bool keepWaiting { get { return !_uwr.isDone; } }

        public void Dispose()
        {
            _uwr.Dispose();
        }
    }
}
