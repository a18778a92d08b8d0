// Stands in for the maker's web service: one HTTP request as the endpoint handlers see it.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>One HTTP request, its body already parsed.</summary>
    public sealed class Request
    {
        /// <summary>e.g. "/api/AngellService/GetCustomerInfo" (no query).</summary>
        public string Path;
        public string Method;
        /// <summary>The JSON body, or the multipart part named "dto", or the form field holding JSON; null if none.</summary>
        public JObject Json;
        /// <summary>url-encoded or multipart text fields.</summary>
        public Dictionary<string, string> Form = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>multipart file parts.</summary>
        public List<UploadedFile> Files = new List<UploadedFile>();
        public Dictionary<string, string> Headers = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Query = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>"http://127.0.0.1:&lt;port&gt;", for building URLs of files the server itself serves.</summary>
        public string BaseUrl;
        /// <summary>The raw body bytes.</summary>
        public byte[] Body;

        /// <summary>A field of the JSON body (case-insensitive name), else of the form; null when absent.</summary>
        public JToken Field(string name)
        {
            if (Json != null)
            {
                var t = Json.GetValue(name, System.StringComparison.OrdinalIgnoreCase);
                if (t != null && t.Type != JTokenType.Null) return t;
            }
            if (Form != null && Form.TryGetValue(name, out var s)) return new JValue(s);
            return null;
        }

        /// <summary>A field as text ("" when absent).</summary>
        public string Str(string name)
        {
            var t = Field(name);
            return t == null ? "" : (t.Type == JTokenType.String ? (string)t : t.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>A field as a whole number (fallback when absent or not a number).</summary>
        public int Int(string name, int fallback = 0)
        {
            var t = Field(name);
            if (t == null) return fallback;
            if (t.Type == JTokenType.Integer) return (int)(long)t;
            if (t.Type == JTokenType.Float) return (int)(double)t;
            if (t.Type == JTokenType.Boolean) return (bool)t ? 1 : 0;
            return int.TryParse(t.ToString(), out var v) ? v : fallback;
        }

        /// <summary>A field as true/false.</summary>
        public bool Bool(string name, bool fallback = false)
        {
            var t = Field(name);
            if (t == null) return fallback;
            if (t.Type == JTokenType.Boolean) return (bool)t;
            if (t.Type == JTokenType.Integer) return (long)t != 0;
            var s = t.ToString();
            if (bool.TryParse(s, out var b)) return b;
            return s == "1" ? true : s == "0" ? false : fallback;
        }
    }

    /// <summary>One file part of a multipart body.</summary>
    public sealed class UploadedFile
    {
        public string Name, FileName, ContentType;
        public byte[] Data;
    }
}
