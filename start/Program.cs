// The start's main loop: settings, the scenes (StartScenes), then frames until the program quits.
// Commands on standard input, one a line, act as a person would. An object is named by its name or
// path ("A/B/C", its last parents); "name#k" is the k-th shown object of that name (1: the first),
// where several look alike (the render panel's resolution choices ...). Screen points are pixels from
// the bottom-left corner; a button is left (default), right or middle.
//   click <object>           a left click on the object (a button, toggle, field ...)
//   type <object> <text>     types into the InputField on (or under) the object; \n ends the edit
//   drag <object> <dx> [dy]  drags the object by dx, dy screen pixels (a slider's handle, a list ...)
//   choose <object> <k|text> opens the Dropdown on (or under) the object and picks its item k (0: the first) or the one reading text
//   where <object>           where the object shows on the screen (UI, or a world object through its camera); all alike with "name#*"
//   press <x> <y> [button] [on <object>]  the mouse button goes down at the point (the UI there, the plan or the
//                            3D view under it); "on": the UI object seen there (the views' layout may stack others over it)
//   move <x> <y>             the mouse moves to the point (a held button drags)
//   release [button]         the mouse button comes up where the mouse is
//   clickat <x> <y> [button] [n]  a click (n: 2 for a double click) at the point
//   dragat <x1> <y1> <x2> <y2> [steps]  a left-button drag from one point to another
//   scroll <x> <y> <notches> the mouse wheel at the point (up > 0)
//   key <key>                a key pressed and released (Z, Delete, Enter, F1 ...: Unity's key names)
//   keydown <key> / keyup <key>  a key goes down / comes up (held between)
//   chord <key+key...> [n]   keys pressed together, e.g. Ctrl+Z, held for n frames (default 1)
//   hold <key> <n>           a key held for n frames (W moves the 3D camera ...)
//   cable pull|plug          pulls or plugs the network cable
//   frames <n>               runs n frames now
//   tree [object]            the active objects (all scenes, or under one) with their texts (NGUI labels too) and the
//                            texture a 3D object's material shows
//   close                    the window's close button (Application.Quit: the program may ask first)
//   quit                     ends the start
// Options: --frames N runs N frames and exits (no standard input), for smoke runs; --stacks prints
// the stack of each exception that the program's code throws during frames (they are logged, not fatal).
// A file dialog of the program (StandaloneFileBrowser) reads its answer as the next input line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ProgramStart
{
    public static class Program
    {
        static readonly BlockingCollection<string> s_Lines = new BlockingCollection<string>();
        static bool s_Stop;

        public static int Main(string[] args)
        {
            int frames = -1;
            bool stacks = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i]);
                else if (args[i] == "--stacks") stacks = true;
            }

            // the web service stand-in's address, and the data folder, unless set
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STANDIN_HOSTS")))
                Environment.SetEnvironmentVariable("STANDIN_HOSTS", "api.service.example=127.0.0.1:8377");
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STANDIN_DATA")))
                Environment.SetEnvironmentVariable("STANDIN_DATA",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program-start"));
            Console.OutputEncoding = new UTF8Encoding(false);
            Console.InputEncoding = new UTF8Encoding(false);

            if (stacks)
                Application.logMessageReceived += (text, stack, type) =>
                {
                    if (type == LogType.Exception) Console.Error.WriteLine("[start] stack of " + text + "\n" + stack);
                };
            // the process the program sees (clear cache works in its main module's folder): the start's player
            Console.WriteLine("[start] running in " + System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            StartScenes.Boot();

            if (frames >= 0)
            {
                for (int i = 0; i < frames && !Engine.HasQuit; i++)
                {
                    Engine.Step(1);
                    WebHosts.WaitForResponses(5000);     // answers of the service arrive before the next frame
                }
                Console.WriteLine("[start] ran " + frames + " frames" + (Engine.HasQuit ? " (the program quit)" : ""));
                return 0;
            }

            // standard input goes to a queue: commands between frames, file dialogs' answers when asked
            SFB.StandaloneFileBrowser.Input = new QueueReader();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) s_Lines.Add(line);
                s_Lines.CompleteAdding();
            }) { IsBackground = true, Name = "stdin" };
            reader.Start();

            var clock = System.Diagnostics.Stopwatch.StartNew();
            long frame = 0;
            while (!s_Stop && !Engine.HasQuit)
            {
                string cmd;
                while (!s_Stop && s_Lines.TryTake(out cmd)) Run(cmd);
                if (s_Stop || s_Lines.IsCompleted) break;     // input ended: as quit
                Engine.Step(1);
                frame++;
                // about 60 frames a second of wall clock, so that answers of the network keep pace
                long due = (long)(frame * Engine.FrameSeconds * 1000);
                long now = clock.ElapsedMilliseconds;
                if (due > now) Thread.Sleep((int)Math.Min(due - now, 50));
                else if (now - due > 1000) { clock.Restart(); frame = 0; }
            }
            Console.WriteLine(Engine.HasQuit ? "[start] the program quit" : "[start] stopped");
            return 0;
        }

        /// <summary>Runs one command line as the start reads it from standard input.</summary>
        public static void Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            string verb = line, rest = "";
            int sp = line.IndexOf(' ');
            if (sp > 0) { verb = line.Substring(0, sp); rest = line.Substring(sp + 1).Trim(); }
            try
            {
                switch (verb)
                {
                    case "quit": s_Stop = true; break;
                    case "close": Application.Quit(); break;
                    case "frames":
                        int n;
                        if (!int.TryParse(rest, out n)) n = 1;
                        for (int i = 0; i < n && !Engine.HasQuit; i++) { Engine.Step(1); WebHosts.WaitForResponses(5000); }
                        break;
                    case "click":
                    {
                        var go = Find(rest, true);
                        if (go == null) { Say("no active object " + rest); break; }
                        Say("click " + PathOf(go) + (UIPointer.Click(go) ? "" : " (no click handler took it)"));
                        break;
                    }
                    case "drag":
                    {
                        var parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        float dx, dy = 0f;
                        var go = parts.Length > 1 ? Find(parts[0], true) : null;
                        if (go == null || !float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dx)
                            || (parts.Length > 2 && !float.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dy)))
                        { Say("drag <path> <dx> [dy]: no active object or no numbers"); break; }
                        var from = UIPointer.ScreenPointOf(go);
                        UIPointer.Drag(go, from, from + new Vector2(dx, dy), 10);
                        Say("dragged " + PathOf(go) + " by " + dx + "," + dy);
                        break;
                    }
                    case "type":
                    {
                        // the path is the first word, or a quoted path with spaces
                        string path, text;
                        if (rest.StartsWith("\""))
                        {
                            int q = rest.IndexOf('"', 1);
                            path = q > 0 ? rest.Substring(1, q - 1) : rest.Substring(1);
                            text = q > 0 ? rest.Substring(q + 1).TrimStart() : "";
                        }
                        else
                        {
                            int s2 = rest.IndexOf(' ');
                            path = s2 < 0 ? rest : rest.Substring(0, s2);
                            text = s2 < 0 ? "" : rest.Substring(s2 + 1);
                        }
                        var go = Find(path, true);
                        var field = go == null ? null : (go.GetComponent<InputField>() ?? go.GetComponentInChildren<InputField>());
                        if (field == null) { Say("no input field at " + path); break; }
                        UIPointer.Type(field, text.Replace("\\n", "\n").Replace("\\b", "\b").Replace("\\t", "\t"));
                        Say("typed into " + PathOf(field.gameObject) + ": \"" + field.text + "\"");
                        break;
                    }
                    case "tree":
                    {
                        var sb = new StringBuilder();
                        if (rest.Length > 0)
                        {
                            var go = Find(rest, false);
                            if (go == null) { Say("no object " + rest); break; }
                            Tree(go.transform, 0, sb);
                        }
                        else
                            foreach (var scene in LoadedScenes())
                            {
                                sb.AppendLine("== scene " + scene.buildIndex + " " + scene.name);
                                foreach (var root in scene.GetRootGameObjects()) Tree(root.transform, 1, sb);
                            }
                        Console.Write(sb.ToString());
                        break;
                    }
                    case "choose":
                    {
                        int s2 = rest.LastIndexOf(' ');
                        var go = s2 > 0 ? Find(rest.Substring(0, s2), true) : null;
                        var dropdown = go == null ? null : (go.GetComponent<Dropdown>() ?? go.GetComponentInChildren<Dropdown>());
                        if (dropdown == null) { Say("no dropdown at " + rest); break; }
                        string item = rest.Substring(s2 + 1);
                        int k;
                        if (!int.TryParse(item, out k)) k = dropdown.options.FindIndex(o => o.text == item);
                        if (k < 0 || k >= dropdown.options.Count) { Say("the dropdown has no item " + item + " (" + string.Join(" | ", dropdown.options.Select(o => o.text)) + ")"); break; }
                        UIPointer.Choose(dropdown, k);
                        Say("chose " + PathOf(dropdown.gameObject) + " item " + k + " \"" + dropdown.options[k].text + "\"");
                        break;
                    }
                    case "where":
                    {
                        var all = rest.EndsWith("#*") ? FindAll(rest.Substring(0, rest.Length - 2)) : new List<GameObject> { Find(rest, false) };
                        if (all.Count == 0 || all[0] == null) { Say("no object " + rest); break; }
                        for (int i = 0; i < all.Count; i++)
                        {
                            Vector2 p;
                            string cam;
                            string name = PathOf(all[i]) + (all.Count > 1 ? " (#" + (i + 1) + ")" : "") + (all[i].activeInHierarchy ? "" : " (inactive)");
                            var w = all[i].transform.position;
                            string world = "";
                            bool shown = Person.ScreenPoint(all[i], out p, out cam);
                            var rt = all[i].transform as RectTransform;
                            if (cam == "UI" && rt != null)
                            {
                                var corners = new Vector3[4];
                                rt.GetWorldCorners(corners);
                                world = ", " + Fmt(Math.Abs(corners[2].x - corners[0].x)) + " x " + Fmt(Math.Abs(corners[2].y - corners[0].y)) + " px";
                            }
                            if (cam != "UI") world = ", world " + w.x.ToString("0.##", CultureInfo.InvariantCulture) + " " + w.y.ToString("0.##", CultureInfo.InvariantCulture) + " " + w.z.ToString("0.##", CultureInfo.InvariantCulture);
                            if (shown) Say(name + " at " + Fmt(p.x) + " " + Fmt(p.y) + " (" + cam + world + ")");
                            else Say(name + " is not on the screen (" + world.TrimStart(',', ' ') + ")");
                        }
                        break;
                    }
                    case "press": case "move": case "clickat": case "scroll":
                    {
                        var words = Words(rest);
                        Vector2 p;
                        if (!Person.ParsePoint(words, 0, out p)) { Say(verb + " <x> <y> ...: no screen point"); break; }
                        if (verb == "move") { Person.Move(p); break; }
                        if (verb == "scroll")
                        {
                            float notches;
                            if (words.Length < 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out notches)) notches = 1f;
                            Person.Scroll(p, notches);
                            break;
                        }
                        GameObject on = null;
                        int onAt = Array.IndexOf(words, "on");
                        if (verb == "press" && onAt > 0)
                        {
                            on = onAt + 1 < words.Length ? Find(words[onAt + 1], true) : null;
                            if (on == null) { Say("no active object to press on"); break; }
                            words = words.Take(onAt).ToArray();
                        }
                        int button = words.Length > 2 ? Button(words[2]) : 0;
                        if (button < 0) { Say("buttons: left, right, middle"); break; }
                        if (verb == "press") Person.Press(p, button, on);
                        else
                        {
                            int times;
                            if (words.Length < 4 || !int.TryParse(words[3], out times)) times = 1;
                            Person.Click(p, button, times);
                        }
                        Say(verb + " " + Fmt(p.x) + " " + Fmt(p.y) + (UIPointer.Over != null ? " on " + PathOf(UIPointer.Over) : " (no UI there)"));
                        break;
                    }
                    case "release":
                    {
                        int button = rest.Length > 0 ? Button(rest) : 0;
                        if (button < 0) { Say("buttons: left, right, middle"); break; }
                        Person.Release(button);
                        break;
                    }
                    case "dragat":
                    {
                        var words = Words(rest);
                        Vector2 from, to;
                        int steps;
                        if (!Person.ParsePoint(words, 0, out from) || !Person.ParsePoint(words, 2, out to)) { Say("dragat <x1> <y1> <x2> <y2> [steps]"); break; }
                        if (words.Length < 5 || !int.TryParse(words[4], out steps)) steps = 10;
                        Person.Drag(from, to, steps);
                        break;
                    }
                    case "key": case "keydown": case "keyup": case "hold": case "chord":
                    {
                        var words = Words(rest);
                        var keys = new List<KeyCode>();
                        foreach (var name in (words.Length > 0 ? words[0] : "").Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            KeyCode k;
                            if (!Person.ParseKey(name, out k)) { Say("no key " + name); keys = null; break; }
                            keys.Add(k);
                        }
                        if (keys == null || keys.Count == 0) { if (keys != null) Say(verb + " <key>"); break; }
                        int count;
                        if (words.Length < 2 || !int.TryParse(words[1], out count)) count = 1;
                        if (verb == "keydown") keys.ForEach(Person.KeyDown);
                        else if (verb == "keyup") keys.ForEach(Person.KeyUp);
                        else Person.Chord(count, keys.ToArray());
                        break;
                    }
                    case "cable":
                        if (rest != "pull" && rest != "plug") { Say("cable pull|plug"); break; }
                        Person.Cable(rest == "plug");
                        Say("the network cable is " + (rest == "plug" ? "plugged in" : "pulled out"));
                        break;
                    default: Say("commands: click, type, drag, choose, where, press, move, release, clickat, dragat, scroll, key, keydown, keyup, chord, hold, cable, frames, tree, close, quit (see start/Program.cs)"); break;
                }
            }
            catch (Exception e) { Say(verb + ": " + e); }
        }

        static void Say(string s) { Console.WriteLine("[start] " + s); }

        /// <summary>The loaded scenes and the DontDestroyOnLoad scene (found through the objects kept there).</summary>
        static List<Scene> LoadedScenes()
        {
            var list = new List<Scene>();
            for (int i = 0; i < SceneManager.sceneCount; i++) list.Add(SceneManager.GetSceneAt(i));
            foreach (var kept in new MonoBehaviour[] { PCStart.Instance, PCController.pcController, LoadingPanel.loadingPanel, UnityToPC.unityToPC })
                if (kept != null && !list.Contains(kept.gameObject.scene)) list.Add(kept.gameObject.scene);
            return list;
        }

        static IEnumerable<GameObject> All()
        {
            var queue = new Queue<Transform>();
            foreach (var s in LoadedScenes())
                foreach (var r in s.GetRootGameObjects()) queue.Enqueue(r.transform);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                yield return t.gameObject;
                for (int i = 0; i < t.childCount; i++) queue.Enqueue(t.GetChild(i));
            }
        }

        static string[] Words(string s) { return s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries); }

        static int Button(string name)
        {
            switch (name) { case "left": return 0; case "right": return 1; case "middle": return 2; default: return -1; }
        }

        static string Fmt(float v) { return Math.Round(v).ToString(CultureInfo.InvariantCulture); }

        /// <summary>The active objects of that name or path, in hierarchy order.</summary>
        static List<GameObject> FindAll(string pathOrName)
        {
            var list = new List<GameObject>();
            string[] parts = pathOrName.Trim('/').Split('/');
            foreach (var go in All())
                if (go.activeInHierarchy && Matches(go, parts)) list.Add(go);
            return list;
        }

        static bool Matches(GameObject go, string[] parts)
        {
            if (go.name != parts[parts.Length - 1]) return false;
            var t = go.transform;
            for (int i = parts.Length - 2; i >= 0; i--)
            {
                t = t.parent;
                if (t == null || t.name != parts[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// An object by name or by path ("A/B/C", matching its last parents); active ones first.
        /// "name#k": the k-th active one of that name or path (1: the first).
        /// </summary>
        public static GameObject Find(string pathOrName, bool activeOnly)
        {
            if (string.IsNullOrEmpty(pathOrName)) return null;
            int hash = pathOrName.LastIndexOf('#');
            int nth;
            if (hash > 0 && int.TryParse(pathOrName.Substring(hash + 1), out nth))
            {
                var all = FindAll(pathOrName.Substring(0, hash));
                return nth >= 1 && nth <= all.Count ? all[nth - 1] : null;
            }
            string[] parts = pathOrName.Trim('/').Split('/');
            GameObject inactive = null;
            foreach (var go in All())
            {
                if (go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (!ok) continue;
                if (go.activeInHierarchy) return go;
                if (inactive == null) inactive = go;
            }
            return activeOnly ? null : inactive;
        }

        static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        static readonly System.Reflection.FieldInfo s_Materials = typeof(Renderer).GetField("m_Materials", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        static void Tree(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy && depth > 0) return;
            sb.Append(' ', depth * 2).Append(go.name);
            var text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append("  \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            var label = go.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append("  \"").Append(label.text.Replace("\r", "\\r").Replace("\n", "\\n")).Append('"');
            // the texture its renderer's material shows: the material as set (Renderer.material would make the renderer a copy of its own)
            var renderer = go.GetComponent<Renderer>();
            var materials = renderer != null ? (Material[])s_Materials.GetValue(renderer) : null;
            if (materials != null && materials.Length > 0 && materials[0] != null && materials[0].mainTexture != null)
                sb.Append("  [texture \"").Append(materials[0].mainTexture.name).Append("\"]");
            var field = go.GetComponent<InputField>();
            if (field != null) sb.Append("  [input \"").Append(field.text).Append("\"]");
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) sb.Append(toggle.isOn ? "  [on]" : "  [off]");
            if (go.GetComponent<Button>() != null) sb.Append("  [button]");
            if (!go.activeInHierarchy) sb.Append("  (inactive)");
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1, sb);
        }

        /// <summary>Standard input as the file dialogs read it: the next line the user types.</summary>
        sealed class QueueReader : TextReader
        {
            public override string ReadLine()
            {
                string line;
                try { return s_Lines.TryTake(out line, Timeout.Infinite) ? line : null; }
                catch (InvalidOperationException) { return null; }
            }
        }
    }
}
