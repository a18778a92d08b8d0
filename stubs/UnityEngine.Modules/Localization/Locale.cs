// Stand-in for Unity Localization's locales and LocalizedStringTable (com.unity.localization,
// namespace UnityEngine.Localization). LocalizedStringTable hands its handlers the string table of the
// selected locale when they subscribe and again whenever the selected locale changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    [Serializable]
    public struct LocaleIdentifier : IEquatable<LocaleIdentifier>
    {
        [SerializeField] private string m_Code;

        internal LocaleIdentifier(string code) { m_Code = code; }

        public string Code { get { return m_Code; } }

        /// <summary>The culture for the code (null when the platform does not know it).</summary>
        internal CultureInfo CultureInfo
        {
            get
            {
                if (string.IsNullOrEmpty(m_Code)) return null;
                try { return CultureInfo.GetCultureInfo(m_Code); }
                catch (CultureNotFoundException) { return null; }
            }
        }

        public bool Equals(LocaleIdentifier other) { return string.Equals(m_Code, other.m_Code); }

        public override bool Equals(object obj) { return obj is LocaleIdentifier && Equals((LocaleIdentifier)obj); }

        public override int GetHashCode() { return m_Code == null ? 0 : m_Code.GetHashCode(); }

        public static bool operator ==(LocaleIdentifier a, LocaleIdentifier b) { return a.Equals(b); }

        public static bool operator !=(LocaleIdentifier a, LocaleIdentifier b) { return !a.Equals(b); }

        public override string ToString() { return m_Code; }
    }

    /// <summary>
    /// Unlike Unity's Locale, which is a ScriptableObject asset, this stub's Locale is a plain
    /// class that is built only from a locale code.
    /// </summary>
    public class Locale
    {
        private readonly LocaleIdentifier m_Identifier;

        internal Locale(LocaleIdentifier identifier) { m_Identifier = identifier; }

        internal static Locale CreateLocale(string code) { return new Locale(new LocaleIdentifier(code)); }

        public LocaleIdentifier Identifier { get { return m_Identifier; } }

        internal string LocaleName
        {
            get
            {
                var c = m_Identifier.CultureInfo;
                return c != null ? c.EnglishName + " (" + m_Identifier.Code + ")" : m_Identifier.Code;
            }
        }

        public override string ToString() { return LocaleName; }
    }

    /// <summary>A string table reference whose handlers get the table for the selected locale.</summary>
    [Serializable]
    public class LocalizedStringTable
    {
        public delegate void ChangeHandler(StringTable value);

        private readonly List<ChangeHandler> m_Handlers = new List<ChangeHandler>();
        private TableReference m_TableReference;
        private bool m_Subscribed;

        public LocalizedStringTable() { }

        public TableReference TableReference
        {
            set
            {
                m_TableReference = value;
                if (m_Handlers.Count > 0) Notify();
            }
        }

        internal bool IsEmpty { get { return string.IsNullOrEmpty(m_TableReference.TableCollectionName); } }

        /// <summary>Subscribing hands the handler the current table at once; later locale changes hand it the new one.</summary>
        public event ChangeHandler TableChanged
        {
            add
            {
                if (value == null) return;
                m_Handlers.Add(value);
                if (!m_Subscribed)
                {
                    LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
                    m_Subscribed = true;
                }
                var table = GetTable();
                if (table != null) value(table);
            }
            remove
            {
                m_Handlers.Remove(value);
                if (m_Handlers.Count == 0 && m_Subscribed)
                {
                    LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
                    m_Subscribed = false;
                }
            }
        }

        internal StringTable GetTable()
        {
            if (IsEmpty) return null;
            return LocalizationSettings.StringDatabase.GetTable(m_TableReference);
        }

        private void OnLocaleChanged(Locale locale) { Notify(); }

        private void Notify()
        {
            var table = GetTable();
            if (table == null) return;
            foreach (var h in m_Handlers.ToArray())
            {
                try { h(table); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
