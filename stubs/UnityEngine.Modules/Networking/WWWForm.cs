// Stand-in for UnityEngine.WWWForm (UnityWebRequestWWWModule): form fields and files posted by
// UnityWebRequest.Post / WWW. Without files it is application/x-www-form-urlencoded, with files
// multipart/form-data with a random boundary; headers gives the matching Content-Type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Collects form fields as parallel lists of name, file name, bytes and content type, and
    /// builds the body and its Content-Type when data and headers are read.
    /// </summary>
    public class WWWForm
    {
        private readonly List<byte[]> formData = new List<byte[]>();
        private readonly List<string> fieldNames = new List<string>();
        private readonly List<string> fileNames = new List<string>();
        private readonly List<string> types = new List<string>();
        private readonly byte[] boundary;
        /// <summary>
        /// Nothing in this stub sets this flag because it has no AddBinaryData, unlike Unity, so
        /// the body is always URL-encoded. Unity's headers and data are public, but here they are
        /// internal.
        /// </summary>
        private bool containsFiles;

        internal static Encoding DefaultEncoding { get { return Encoding.ASCII; } }

        public WWWForm()
        {
            boundary = Networking.UnityWebRequest.GenerateBoundary();
        }

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        internal void AddField(string fieldName, string value, Encoding e)
        {
            fieldNames.Add(fieldName);
            fileNames.Add(null);
            formData.Add(e.GetBytes(value ?? ""));
            types.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        /// <summary>The Content-Type header the body needs.</summary>
        internal Dictionary<string, string> headers
        {
            get
            {
                var retval = new Dictionary<string, string>();
                if (containsFiles)
                    retval["Content-Type"] = "multipart/form-data; boundary=\"" + Encoding.UTF8.GetString(boundary, 0, boundary.Length) + "\"";
                else
                    retval["Content-Type"] = "application/x-www-form-urlencoded";
                return retval;
            }
        }

        /// <summary>The encoded body.</summary>
        internal byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (containsFiles)
                {
                    byte[] dDash = DefaultEncoding.GetBytes("--");
                    byte[] crlf = DefaultEncoding.GetBytes("\r\n");
                    for (int i = 0; i < formData.Count; i++)
                    {
                        Write(ms, crlf);
                        Write(ms, dDash);
                        Write(ms, boundary);
                        Write(ms, crlf);
                        Write(ms, Encoding.UTF8.GetBytes("Content-Type: " + types[i]));
                        Write(ms, crlf);
                        string disposition = "Content-disposition: form-data; name=\"" + fieldNames[i] + "\"";
                        if (fileNames[i] != null) disposition += "; filename=\"" + fileNames[i] + "\"";
                        Write(ms, Encoding.UTF8.GetBytes(disposition));
                        Write(ms, crlf);
                        Write(ms, crlf);
                        Write(ms, formData[i]);
                    }
                    Write(ms, crlf);
                    Write(ms, dDash);
                    Write(ms, boundary);
                    Write(ms, dDash);
                    Write(ms, crlf);
                }
                else
                {
                    byte[] ampersand = DefaultEncoding.GetBytes("&");
                    byte[] equal = DefaultEncoding.GetBytes("=");
                    for (int i = 0; i < formData.Count; i++)
                    {
                        if (i > 0) Write(ms, ampersand);
                        Write(ms, UrlEncode(Encoding.UTF8.GetBytes(fieldNames[i] ?? "")));
                        Write(ms, equal);
                        Write(ms, UrlEncode(formData[i]));
                    }
                }
                return ms.ToArray();
            }
        }

        /// <summary>Percent-encodes all but the unreserved characters (RFC 3986), byte by byte.</summary>
        internal static byte[] UrlEncode(byte[] bytes)
        {
            const string hex = "0123456789ABCDEF";
            var ms = new MemoryStream(bytes.Length);
            foreach (byte b in bytes)
            {
                bool plain = (b >= (byte)'a' && b <= (byte)'z') || (b >= (byte)'A' && b <= (byte)'Z') || (b >= (byte)'0' && b <= (byte)'9')
                    || b == (byte)'-' || b == (byte)'_' || b == (byte)'.' || b == (byte)'~';
                if (plain) ms.WriteByte(b);
                else
                {
                    ms.WriteByte((byte)'%');
                    ms.WriteByte((byte)hex[b >> 4]);
                    ms.WriteByte((byte)hex[b & 15]);
                }
            }
            return ms.ToArray();
        }

        private static void Write(Stream s, byte[] b) { s.Write(b, 0, b.Length); }
    }
}
