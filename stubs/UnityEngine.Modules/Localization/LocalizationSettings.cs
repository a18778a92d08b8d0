// Stand-in for Unity Localization's settings and databases (com.unity.localization,
// UnityEngine.Localization.Settings). The project's locales are listed, one code a line, first the
// default, in the text asset Resources/Localization/Locales (e.g. Locales.txt: "zh-Hans\nen"); without
// it the only locale is zh-Hans (the language of the program's keys). The selected locale starts as
// the first one. Initialization is done when first asked for (the locales are read then); handlers
// added to InitializationOperation.Completed run on the next frame, as Unity defers them. Tables come
// from Resources/Localization/<Table>/<locale-code>.json (see Tables.cs).
using System;
using System.Collections.Generic;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public interface ILocalesProvider
    {
        List<Locale> Locales { get; }
    }

    internal class LocalesProvider : ILocalesProvider
    {
        private List<Locale> m_Locales;

        public List<Locale> Locales
        {
            get
            {
                if (m_Locales == null) m_Locales = Load();
                return m_Locales;
            }
        }

        private static List<Locale> Load()
        {
            var list = new List<Locale>();
            var asset = Resources.Load<TextAsset>("Localization/Locales");
            if (asset != null)
            {
                foreach (var line in asset.text.Split('\n'))
                {
                    string code = line.Trim();
                    if (code.Length == 0 || code.StartsWith("#")) continue;
                    list.Add(Locale.CreateLocale(code));
                }
            }
            if (list.Count == 0) list.Add(Locale.CreateLocale("zh-Hans"));
            return list;
        }
    }

    public class LocalizedStringDatabase
    {
        private readonly Dictionary<string, StringTable> m_Tables = new Dictionary<string, StringTable>();

        public struct TableEntryResult
        {
            internal StringTable Table { get; set; }
            public StringTableEntry Entry { get; internal set; }
        }

        internal TableReference DefaultTable { get; }

        /// <summary>The table for the locale (the selected one by default); empty when no file is shipped for it.</summary>
        internal StringTable GetTable(TableReference tableReference, Locale locale = null)
        {
            return TableFiles.Cached(m_Tables, tableReference.TableCollectionName ?? DefaultTable.TableCollectionName, locale,
                (name, id, values) => new StringTable(name, id, values));
        }

        public TableEntryResult GetTableEntry(TableReference tableReference, TableEntryReference tableEntryReference, Locale locale = null)
        {
            var table = GetTable(tableReference, locale);
            return new TableEntryResult { Table = table, Entry = table == null ? null : table.GetEntry(tableEntryReference.Key) };
        }
    }

    public class LocalizedAssetDatabase
    {
        private readonly Dictionary<string, AssetTable> m_Tables = new Dictionary<string, AssetTable>();

        internal AssetTable GetTable(TableReference tableReference, Locale locale = null)
        {
            return TableFiles.Cached(m_Tables, tableReference.TableCollectionName, locale, (name, id, values) => new AssetTable(name, id, values));
        }

        /// <summary>The asset the table's entry names for the locale, loaded from Resources; null when the entry is missing.</summary>
        public TObject GetLocalizedAsset<TObject>(TableReference tableReference, TableEntryReference tableEntryReference, Locale locale = null) where TObject : Object
        {
            var table = GetTable(tableReference, locale);
            return table == null ? null : table.GetAsset<TObject>(tableEntryReference.Key);
        }
    }

    public class LocalizationSettings
    {
        private static LocalizationSettings s_Instance;
        private static HandleOperation<LocalizationSettings> s_Init;
        private static Locale s_SelectedLocale;

        private readonly LocalesProvider m_AvailableLocales = new LocalesProvider();
        private readonly LocalizedStringDatabase m_StringDatabase = new LocalizedStringDatabase();
        private readonly LocalizedAssetDatabase m_AssetDatabase = new LocalizedAssetDatabase();

        internal static LocalizationSettings Instance
        {
            get { return s_Instance ?? (s_Instance = new LocalizationSettings()); }
        }

        /// <summary>Done once the locales are read (at the first call); Completed handlers run on the next frame.</summary>
        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation
        {
            get
            {
                if (s_Init == null)
                {
                    var op = new HandleOperation<LocalizationSettings>();
                    s_Init = op;
                    var settings = Instance;
                    var locales = settings.m_AvailableLocales.Locales;
                    if (s_SelectedLocale == null && locales.Count > 0) s_SelectedLocale = locales[0];
                    op.Finish(settings, AsyncOperationStatus.Succeeded);
                }
                return new AsyncOperationHandle<LocalizationSettings>(s_Init);
            }
        }

        /// <summary>Forgets the settings, locales, tables and the selection (the stand-in's reset between runs).</summary>
        internal static void ResetState()
        {
            s_Instance = null;
            s_Init = null;
            s_SelectedLocale = null;
            SelectedLocaleChanged = null;
        }

        public static ILocalesProvider AvailableLocales { get { return Instance.m_AvailableLocales; } }

        public static LocalizedStringDatabase StringDatabase { get { return Instance.m_StringDatabase; } }

        public static LocalizedAssetDatabase AssetDatabase { get { return Instance.m_AssetDatabase; } }

        /// <summary>Raised with the new locale when SelectedLocale changes.</summary>
        public static event Action<Locale> SelectedLocaleChanged;

        /// <summary>The locale in use; starts as the first available one.</summary>
        public static Locale SelectedLocale
        {
            get
            {
                if (s_SelectedLocale == null)
                {
                    var locales = AvailableLocales.Locales;
                    if (locales.Count > 0) s_SelectedLocale = locales[0];
                }
                return s_SelectedLocale;
            }
            set
            {
                if (ReferenceEquals(s_SelectedLocale, value)) return;
                if (s_SelectedLocale != null && value != null && s_SelectedLocale.Identifier == value.Identifier) return;
                s_SelectedLocale = value;
                var h = SelectedLocaleChanged;
                if (h != null) h(value);
            }
        }
    }
}
