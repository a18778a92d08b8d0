// Stand-in for the engine's immediate-mode GUI types (GUI, GUISkin, GUIStyle, GUIUtility, Event: no GUI
// pass runs headless), fonts and text measuring (TextGenerator), JsonUtility (fields only, as the
// engine's), and the string.Split(string, StringSplitOptions) overload of Unity's .NET profile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public enum TextAnchor { UpperLeft = 0, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6 }

    public enum TouchScreenKeyboardType { Default = 0, Search = 10 }

    public sealed class Font : Object
    {
        internal Font() { }
        internal Font(string name) { this.name = name; }
        internal int fontSize { get; } = 14;
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public TextAnchor textAnchor;
        public Vector2 generationExtents;
        public bool resizeTextForBestFit;
    }

    /// <summary>Measures text without a font rasterizer: CJK and full-width glyphs one em wide, others about half.</summary>
    public sealed class TextGenerator
    {
        public TextGenerator() { }

        static float Advance(char c, int size)
        {
            if (c >= 0x2E80 || (c >= 0xFF00 && c <= 0xFFEF)) return size;
            if (c == ' ') return size * 0.3f;
            if (char.IsUpper(c) || c == 'm' || c == 'w' || c == 'M' || c == 'W') return size * 0.65f;
            if (c == 'i' || c == 'l' || c == '.' || c == ',' || c == '\'' || c == '|' || c == '!') return size * 0.28f;
            return size * 0.55f;
        }

        /// <summary>
        /// Unity measures text with the font's real glyph advances. This stub instead adds up a
        /// fixed fraction of the font size for each character, takes the widest of the
        /// newline-separated lines, adds 5% for bold and multiplies by scaleFactor, where 0 or
        /// below counts as 1. For example, "Hi" at size 10 gives 6.5 for the capital plus 2.8 for
        /// the narrow i, so 9.3.
        /// </summary>
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            if (string.IsNullOrEmpty(str)) return 0f;
            // The size falls back from the settings to the font's fixed 14, and to 14 again when
            // no font is set.
            int size = settings.fontSize > 0 ? settings.fontSize : settings.font != null ? settings.font.fontSize : 14;
            float best = 0f, line = 0f;
            foreach (char c in str)
            {
                if (c == '\n') { best = Math.Max(best, line); line = 0f; continue; }
                line += Advance(c, size);
            }
            best = Math.Max(best, line);
            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            if (settings.fontStyle == FontStyle.Bold || settings.fontStyle == FontStyle.BoldAndItalic) best *= 1.05f;
            return best * scale;
        }
    }

    public sealed class GUIStyleState
    {
        internal GUIStyleState() { }
        public Color textColor { internal get; set; } = Color.black;
    }

    public sealed class GUIStyle
    {
        internal GUIStyle() { }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public sealed class GUISkin : Object
    {
        internal GUISkin() { }
        public GUIStyle label { get; } = new GUIStyle();
    }

    /// <summary>Immediate-mode GUI: headless there is no GUI pass, so nothing is drawn.</summary>
    public static class GUI
    {
        public static GUISkin skin { internal get; set; }
        internal static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        /// <summary>
        /// Unity draws the label during a GUI pass, but this stub draws nothing and ignores both
        /// arguments.
        /// </summary>
        public static void Label(Rect position, string text) { }
    }

    public static class GUIUtility
    {
        /// <summary>The clipboard, kept in process (no desktop clipboard headless).</summary>
        public static string systemCopyBuffer { internal get; set; } = "";

        /// <summary>Rotates GUI.matrix about a screen point, as the engine does.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Matrix4x4 m = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-(Vector3)pivotPoint, Quaternion.identity, Vector3.one);
            GUI.matrix = m * GUI.matrix;
        }
    }

    internal enum EventType { ScrollWheel = 6 }

    /// <summary>The GUI event being processed: headless no GUI pass runs, so outside one there is none (null).</summary>
    public sealed class Event
    {
        [ThreadStatic] static Event s_Current;

        internal Event() { }

        /// <summary>
        /// Nothing in this stub assigns s_Current, so current is always null here. In Unity it
        /// gives the event being handled inside OnGUI.
        /// </summary>
        public static Event current { get { return s_Current; } }

        internal EventType type { get; set; }
        public bool isScrollWheel { get { return type == EventType.ScrollWheel; } }
    }

    /// <summary>The engine's JSON: public and [SerializeField] fields of [Serializable] types, no properties, no dictionaries.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        internal static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            int i = 0;
            object parsed = MiniJson.Parse(json, ref i);
            if (!(parsed is Dictionary<string, object>)) throw new ArgumentException("JSON must represent an object type.");
            return Convert(parsed, type);
        }

        static object Convert(object v, Type t)
        {
            if (t == typeof(string)) return v == null ? null : v is string s ? s : System.Convert.ToString(v, CultureInfo.InvariantCulture);
            if (t.IsEnum) return v is string es ? Enum.Parse(t, es) : Enum.ToObject(t, System.Convert.ToInt64(v ?? 0, CultureInfo.InvariantCulture));
            if (t == typeof(bool)) return v is bool b ? b : false;
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (v is double || v is long || v is bool) return System.Convert.ChangeType(v is bool bb ? (bb ? 1 : 0) : v, t, CultureInfo.InvariantCulture);
                return Activator.CreateInstance(t);
            }
            if (t.IsArray)
            {
                var list = v as List<object> ?? new List<object>();
                var arr = Array.CreateInstance(t.GetElementType(), list.Count);
                for (int i = 0; i < list.Count; i++) arr.SetValue(Convert(list[i], t.GetElementType()), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var res = (IList)Activator.CreateInstance(t);
                if (v is List<object> l) foreach (var e in l) res.Add(Convert(e, et));
                return res;
            }
            var dict = v as Dictionary<string, object>;
            if (typeof(Object).IsAssignableFrom(t)) return null;
            object obj = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
            if (dict == null) return t.IsValueType ? obj : (v == null ? obj : obj);
            for (Type tt = t; tt != null && tt != typeof(object) && tt != typeof(ValueType); tt = tt.BaseType)
                foreach (var f in tt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    object fv;
                    if (!dict.TryGetValue(f.Name, out fv)) continue;
                    var ft = f.FieldType;
                    if (!ft.IsPrimitive && !ft.IsEnum && ft != typeof(string) && !ft.IsArray && !(ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        && !ft.IsSerializable && !ft.IsValueType) continue;
                    f.SetValue(obj, Convert(fv, ft));
                }
            return obj;
        }
    }

    /// <summary>A small JSON reader: objects, arrays, strings, numbers (double/long), true/false/null.</summary>
    internal static class MiniJson
    {
        internal static object Parse(string s, ref int i)
        {
            Skip(s, ref i);
            if (i >= s.Length) throw new ArgumentException("JSON parse error: unexpected end");
            char c = s[i];
            if (c == '{')
            {
                var d = new Dictionary<string, object>();
                i++;
                Skip(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return d; }
                while (true)
                {
                    Skip(s, ref i);
                    string key = (string)Parse(s, ref i);
                    Skip(s, ref i);
                    Expect(s, ref i, ':');
                    d[key] = Parse(s, ref i);
                    Skip(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, '}');
                    return d;
                }
            }
            if (c == '[')
            {
                var l = new List<object>();
                i++;
                Skip(s, ref i);
                if (i < s.Length && s[i] == ']') { i++; return l; }
                while (true)
                {
                    l.Add(Parse(s, ref i));
                    Skip(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, ']');
                    return l;
                }
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                i++;
                while (i < s.Length && s[i] != '"')
                {
                    if (s[i] == '\\' && i + 1 < s.Length)
                    {
                        char e = s[++i];
                        switch (e)
                        {
                            case 'n': sb.Append('\n'); break;
                            case 't': sb.Append('\t'); break;
                            case 'r': sb.Append('\r'); break;
                            case 'b': sb.Append('\b'); break;
                            case 'f': sb.Append('\f'); break;
                            case 'u': sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
                            default: sb.Append(e); break;
                        }
                        i++;
                    }
                    else sb.Append(s[i++]);
                }
                Expect(s, ref i, '"');
                return sb.ToString();
            }
            if (s.Length - i >= 4 && string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
            if (s.Length - i >= 5 && string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
            if (s.Length - i >= 4 && string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
            int st = i;
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
            if (st == i) throw new ArgumentException("JSON parse error at " + i);
            string num = s.Substring(st, i - st);
            long lv;
            if (long.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out lv)) return lv;
            return double.Parse(num, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static void Expect(string s, ref int i, char c)
        {
            if (i >= s.Length || s[i] != c) throw new ArgumentException("JSON parse error: '" + c + "' expected at " + i);
            i++;
        }
    }
}

namespace System
{
    /// <summary>Unity's .NET profile has string.Split(char, StringSplitOptions); net48 has only the char[] form.</summary>
    public static class StandInStringExtensions
    {
        public static string[] Split(this string s, char separator, StringSplitOptions options)
        {
            return s.Split(new[] { separator }, options);
        }
    }
}

namespace UnityEngine
{
    /// <summary>Offsets for rectangles, borders, padding (layout groups, GUI styles).</summary>
    [Serializable]
    public class RectOffset
    {
        public RectOffset() { }
        public int left { get; internal set; }
        internal int right { get; set; }
        public int top { get; internal set; }
        public int bottom { internal get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
        public override string ToString() { return "RectOffset (l:" + left + " r:" + right + " t:" + top + " b:" + bottom + ")"; }
    }
}
