// Stand-in for StandaloneFileBrowser (gkngkc, namespace SFB): the native open-file, open-folder and
// save-file panels. There is no desktop here: a panel asks on the console and its answer is the line
// that a user types on standard input (a path; for a multiselect panel several paths separated by '|';
// an empty line, or no input at all, cancels), unless a test has queued answers with
// StandaloneFileBrowser.Answers. As on Windows, the async calls answer before they return.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SFB
{
    /// <summary>A named filter of file extensions (without dots) that a panel offers.</summary>
    public struct ExtensionFilter
    {
        internal string Name;
        internal string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        /// <summary>
        /// Answers for the next panels, first in first out, used before standard input is read: each is a
        /// line as a user would type it (a path, paths separated by '|', or "" to cancel). For tests.
        /// </summary>
        public static readonly Queue<string> Answers = new Queue<string>();

        /// <summary>Where the panels' questions are written (the console by default).</summary>
        public static TextWriter Prompt = Console.Out;

        /// <summary>Where the answers are read from when no answer is queued (standard input by default).</summary>
        public static TextReader Input = Console.In;

        static readonly object s_lock = new object();

        // Answers queued for one run of the engine stand-in don't carry over past its Reset.
        static StandaloneFileBrowser()
        {
            StandIn.Engine.Resetting += () => { lock (s_lock) Answers.Clear(); };
        }

        /// <summary>Asks for one or more existing files; the callback gets the chosen paths (empty if cancelled).</summary>
        public static void OpenFilePanelAsync(string title, string directory, ExtensionFilter[] extensions, bool multiselect, Action<string[]> cb)
        {
            string[] paths = Ask("open file" + (multiselect ? "s" : ""), title, directory, null, extensions, multiselect);
            if (cb != null) cb(paths);
        }

        /// <summary>Asks for one or more folders; the callback gets the chosen paths (empty if cancelled).</summary>
        public static void OpenFolderPanelAsync(string title, string directory, bool multiselect, Action<string[]> cb)
        {
            string[] paths = Ask("open folder" + (multiselect ? "s" : ""), title, directory, null, null, multiselect);
            if (cb != null) cb(paths);
        }

        /// <summary>
        /// Asks where to save; the callback gets the path ("" if cancelled). A path typed without an
        /// extension gets the first extension of the filters, as the native panel adds it.
        /// </summary>
        public static void SaveFilePanelAsync(string title, string directory, string defaultName, ExtensionFilter[] extensions, Action<string> cb)
        {
            string[] paths = Ask("save file", title, directory, defaultName, extensions, false);
            string path = paths.Length > 0 ? paths[0] : "";
            if (path.Length > 0 && Path.GetExtension(path).Length == 0)
            {
                string ext = FirstExtension(extensions);
                if (!string.IsNullOrEmpty(ext)) path += "." + ext;
            }
            if (cb != null) cb(path);
        }

        static string FirstExtension(ExtensionFilter[] extensions)
        {
            if (extensions == null) return null;
            foreach (var f in extensions)
                if (f.Extensions != null)
                    foreach (var e in f.Extensions)
                        if (!string.IsNullOrEmpty(e) && e != "*") return e.TrimStart('.');
            return null;
        }

        static string[] Ask(string kind, string title, string directory, string defaultName, ExtensionFilter[] extensions, bool multiselect)
        {
            string line;
            lock (s_lock)
            {
                if (Answers.Count > 0)
                {
                    line = Answers.Dequeue();
                }
                else
                {
                    var q = "[" + kind + "] " + (title ?? "");
                    if (!string.IsNullOrEmpty(directory)) q += " in " + directory;
                    if (!string.IsNullOrEmpty(defaultName)) q += ", name " + defaultName;
                    if (extensions != null && extensions.Length > 0)
                        q += " (" + string.Join("; ", extensions.Select(f =>
                            (string.IsNullOrEmpty(f.Name) ? "" : f.Name + " ") +
                            string.Join(",", (f.Extensions ?? new string[0]).Select(e => "*." + e)))) + ")";
                    q += multiselect ? ": paths separated by '|', empty to cancel> " : ": path, empty to cancel> ";
                    try
                    {
                        if (Prompt != null) { Prompt.WriteLine(q); Prompt.Flush(); }   // a line of its own: a person reading the output by lines sees the dialog
                        line = Input == null ? null : Input.ReadLine();
                    }
                    catch (IOException) { line = null; }
                    catch (ObjectDisposedException) { line = null; }
                }
            }
            if (string.IsNullOrWhiteSpace(line)) return new string[0];
            var parts = line.Split('|').Select(p => p.Trim().Trim('"')).Where(p => p.Length > 0);
            if (!multiselect) parts = parts.Take(1);
            return parts.Select(p => ExpandRelative(p, directory)).ToArray();
        }

        // A relative answer is taken relative to the panel's starting folder when it has one.
        static string ExpandRelative(string p, string directory)
        {
            if (Path.IsPathRooted(p) || string.IsNullOrEmpty(directory)) return p;
            return Path.Combine(directory, p);
        }
    }
}
