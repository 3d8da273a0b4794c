// Stand-in for I2 Localization (I2.Loc): languages and terms from the Resources file "I2Languages" (JSON) and the
// further sources in the Resources folder "I2Languages Sources" (their "mTerms" only), the current language, and
// Localize components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    /// <summary>
    /// Reads Resources/I2Languages (I2's LanguageSource data as JSON):
    /// {"mLanguages":[{"Name":"en-US","Code":"en-US"},...], "mTerms":[{"Term":"Category/Key","Languages":["text in language 0",...]},...]}.
    /// A term's category is the part before its last '/'. A language is matched by its Name, then its Code.
    /// </summary>
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();
        public static event OnLocalizeCallback OnLocalizeEvent;

        private const string SourceResource = "I2Languages";
        private const string MoreSources = "I2Languages Sources";
        private const string PrefsKey = "I2 Language";

        private static SourceData source;
        private static Dictionary<string, string[]> terms;
        private static int current = -1;

        /// <summary>The current language's name; setting a known language localizes every Localize and fires OnLocalizeEvent.</summary>
        public static string CurrentLanguage
        {
            get { InitializeIfNeeded(); return current < 0 ? string.Empty : source.mLanguages[current].Name; }
            set
            {
                InitializeIfNeeded();
                int index = IndexOf(value, true);
                if (index < 0 || index == current) return;
                current = index;
                PlayerPrefs.SetString(PrefsKey, source.mLanguages[index].Name);
                LocalizeAll();
            }
        }

        /// <summary>Whether a language is known; with AllowDiscartingRegion "en-GB" also matches "en" or "en-US".</summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            InitializeIfNeeded();
            return IndexOf(Language, AllowDiscartingRegion) >= 0;
        }

        /// <summary>The full names of the terms in a category (every term when the category is null or empty).</summary>
        public static List<string> GetTermsList(string Category = null)
        {
            InitializeIfNeeded();
            return source.mTerms.Select(t => t.Term)
                .Where(t => string.IsNullOrEmpty(Category) || CategoryOf(t) == Category).ToList();
        }

        /// <summary>The term's text in the current language (else in the first language that has one), or null when the term or every text is missing.</summary>
        public static string GetTranslation(string Term)
        {
            string translation;
            TryGetTranslation(Term, out translation);
            return translation;
        }

        public static string GetTermTranslation(string Term) { return GetTranslation(Term); }

        public static bool TryGetTranslation(string Term, out string Translation)
        {
            InitializeIfNeeded();
            Translation = null;
            string[] texts;
            if (string.IsNullOrEmpty(Term) || current < 0 || !terms.TryGetValue(Term, out texts)) return false;
            // As I2's fallback: a term without a text in the current language takes the first language's that has one.
            Translation = current < texts.Length && !string.IsNullOrEmpty(texts[current]) ? texts[current]
                : texts.FirstOrDefault(t => !string.IsNullOrEmpty(t));
            return Translation != null;
        }

        private static string CategoryOf(string term)
        {
            int slash = term.LastIndexOf('/');
            return slash < 0 ? string.Empty : term.Substring(0, slash);
        }

        private static int IndexOf(string language, bool allowDiscardingRegion)
        {
            if (string.IsNullOrEmpty(language)) return -1;
            List<LanguageEntry> langs = source.mLanguages;
            int i = langs.FindIndex(l => string.Equals(l.Name, language, StringComparison.OrdinalIgnoreCase));
            if (i < 0) i = langs.FindIndex(l => string.Equals(l.Code, language, StringComparison.OrdinalIgnoreCase));
            if (i < 0 && allowDiscardingRegion)
                i = langs.FindIndex(l => string.Equals(Base(l.Code ?? l.Name), Base(language), StringComparison.OrdinalIgnoreCase));
            return i;
        }

        private static string Base(string code)
        {
            int cut = code.IndexOfAny(new[] { '-', '_', ' ', '(' });
            return cut < 0 ? code : code.Substring(0, cut);
        }

        /// <summary>Loads the source on first use; the start language is the saved one, else the first.</summary>
        private static void InitializeIfNeeded()
        {
            if (source != null) return;
            TextAsset asset = Resources.Load<TextAsset>(SourceResource);
            source = (asset == null ? null : JsonConvert.DeserializeObject<SourceData>(asset.text)) ?? new SourceData();
            if (asset == null) Debug.LogError("[I2.Loc] Resources/" + SourceResource + " not found: no languages");
            terms = new Dictionary<string, string[]>();
            foreach (TermEntry t in source.mTerms) terms[t.Term] = t.Languages ?? new string[0];
            // More language sources, as I2 merges every LanguageSource: their terms, in the same language order.
            foreach (TextAsset more in Resources.LoadAll<TextAsset>(MoreSources))
                foreach (TermEntry t in JsonConvert.DeserializeObject<SourceData>(more.text).mTerms)
                {
                    terms[t.Term] = t.Languages ?? new string[0];
                    source.mTerms.Add(t);
                }
            current = source.mLanguages.Count == 0 ? -1 : Math.Max(0, IndexOf(PlayerPrefs.GetString(PrefsKey, ""), false));
        }

        /// <summary>Updates every active Localize, then tells the listeners.</summary>
        private static void LocalizeAll()
        {
            foreach (Localize l in UnityEngine.Object.FindObjectsOfType<Localize>()) l.OnLocalize();
            OnLocalizeCallback handler = OnLocalizeEvent;
            if (handler != null) handler();
        }

        private sealed class SourceData
        {
            public List<LanguageEntry> mLanguages = new List<LanguageEntry>();
            public List<TermEntry> mTerms = new List<TermEntry>();
        }

        private sealed class LanguageEntry
        {
            public string Name;
            public string Code;
        }

        private sealed class TermEntry
        {
            public string Term;
            public string[] Languages;
        }
    }

    /// <summary>A component that shows a term's translation in the Text beside it.</summary>
    public class Localize : MonoBehaviour
    {
        /// <summary>The translation being applied, readable and changeable by LocalizeCallBack's method.</summary>
        public static string MainTranslation;

        /// <summary>The term shown (set by the scene).</summary>
        public string mTerm = string.Empty;
        public EventCallback LocalizeCallBack = new EventCallback();

        private void OnEnable() { OnLocalize(); }

        /// <summary>Looks the term up, lets the callback change MainTranslation, then sets the Text.</summary>
        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm)) return;
            MainTranslation = LocalizationManager.GetTranslation(mTerm);
            LocalizeCallBack.Execute(this);
            Text text = GetComponent<Text>();
            if (text != null && MainTranslation != null) text.text = MainTranslation;
        }
    }

    /// <summary>A method, by name, on a target component, called when a Localize updates.</summary>
    [Serializable]
    public class EventCallback
    {
        public MonoBehaviour Target;
        public string MethodName = string.Empty;

        public void Execute(UnityEngine.Object Sender = null)
        {
            if (Target == null || string.IsNullOrEmpty(MethodName)) return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo m = Target.GetType().GetMethod(MethodName, flags, null, Type.EmptyTypes, null);
            if (m != null) m.Invoke(Target, null);
            else
            {
                m = Target.GetType().GetMethod(MethodName, flags, null, new[] { typeof(UnityEngine.Object) }, null);
                if (m != null) m.Invoke(Target, new object[] { Sender });
            }
        }
    }
}
