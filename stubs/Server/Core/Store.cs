// Stands in for the maker's web service: its state, kept as JSON files in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>
    /// JSON files in the data folder: &lt;data&gt;/&lt;collection&gt;/&lt;key&gt;.json, counters in &lt;data&gt;/counters.json,
    /// saved files under &lt;data&gt;/files/. Nothing is cached, so a test (or another process) that writes the
    /// folder is seen by the next request. Thread-safe (one lock).
    /// </summary>
    public sealed class Store
    {
        readonly object gate = new object();
        public readonly string Folder;
        /// <summary>"http://127.0.0.1:&lt;port&gt;": prefix of the URLs of saved files.</summary>
        public string BaseUrl;

        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Formatting = Formatting.Indented };

        public Store(string folder, string baseUrl)
        {
            Folder = Path.GetFullPath(folder);
            BaseUrl = baseUrl;
            Directory.CreateDirectory(Folder);
        }

        static string SafeName(string s)
        {
            if (string.IsNullOrEmpty(s)) return "_";
            var sb = new StringBuilder(s.Length);
            foreach (var c in s)
                sb.Append(char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' ? c : '_');
            var r = sb.ToString();
            if (r != s) r += "_" + ((uint)s.GetHashCode()).ToString("x8"); // keep keys that differ only in odd characters apart
            return r.Trim('.').Length == 0 ? "_" + r : r;
        }

        string CollectionFolder(string collection) => Path.Combine(Folder, SafeName(collection));
        string FileOf(string collection, string key) => Path.Combine(CollectionFolder(collection), SafeName(key) + ".json");

        public T Get<T>(string collection, string key) where T : class
        {
            lock (gate)
            {
                var f = FileOf(collection, key);
                if (!File.Exists(f)) return null;
                return JsonConvert.DeserializeObject<T>(File.ReadAllText(f, Encoding.UTF8), Settings);
            }
        }

        public List<T> All<T>(string collection)
        {
            lock (gate)
            {
                var d = CollectionFolder(collection);
                if (!Directory.Exists(d)) return new List<T>();
                return Directory.GetFiles(d, "*.json").OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => JsonConvert.DeserializeObject<T>(File.ReadAllText(f, Encoding.UTF8), Settings))
                    .Where(x => x != null).ToList();
            }
        }

        public void Put<T>(string collection, string key, T value)
        {
            lock (gate)
            {
                Directory.CreateDirectory(CollectionFolder(collection));
                var f = FileOf(collection, key);
                var tmp = f + ".tmp";
                File.WriteAllText(tmp, JsonConvert.SerializeObject(value, Settings), new UTF8Encoding(false));
                if (File.Exists(f)) File.Delete(f);
                File.Move(tmp, f);
            }
        }

        public bool Delete(string collection, string key)
        {
            lock (gate)
            {
                var f = FileOf(collection, key);
                if (!File.Exists(f)) return false;
                File.Delete(f);
                return true;
            }
        }

        /// <summary>Writes data under &lt;data&gt;/files/&lt;relativePath&gt; and returns the URL the server serves it at.</summary>
        public string SaveFile(string relativePath, byte[] data)
        {
            var parts = (relativePath ?? "file").Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => p != "." && p != "..").Select(p => SafeFileName(p)).ToArray();
            if (parts.Length == 0) parts = new[] { "file" };
            lock (gate)
            {
                var full = Path.Combine(new[] { Folder, "files" }.Concat(parts).ToArray());
                Directory.CreateDirectory(Path.GetDirectoryName(full));
                File.WriteAllBytes(full, data ?? new byte[0]);
            }
            return BaseUrl + "/files/" + string.Join("/", parts.Select(Uri.EscapeDataString));
        }

        static string SafeFileName(string p)
        {
            var bad = Path.GetInvalidFileNameChars();
            var sb = new StringBuilder();
            foreach (var c in p) sb.Append(bad.Contains(c) ? '_' : c);
            return sb.ToString();
        }

        /// <summary>The file saved under files/ for a relative path, or null when there is none (path escapes are refused).</summary>
        public string FilePath(string relativePath)
        {
            var parts = (relativePath ?? "").Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts.Any(p => p == "." || p == "..")) return null;
            var full = Path.Combine(new[] { Folder, "files" }.Concat(parts).ToArray());
            return File.Exists(full) ? full : null;
        }

        /// <summary>Next number of a named counter (1, 2, 3 …), kept in counters.json.</summary>
        public int NextId(string counter)
        {
            lock (gate)
            {
                var f = Path.Combine(Folder, "counters.json");
                var o = File.Exists(f) ? JObject.Parse(File.ReadAllText(f, Encoding.UTF8)) : new JObject();
                int next = (o.Value<int?>(counter) ?? 0) + 1;
                o[counter] = next;
                File.WriteAllText(f, o.ToString(Formatting.Indented), new UTF8Encoding(false));
                return next;
            }
        }
    }
}
