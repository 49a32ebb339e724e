// Stand-in for I2 Localization (I2.Loc): a LanguageSource in the scene holds the languages and the terms with their
// translations (the host fills it); LocalizationManager switches the language (kept in PlayerPrefs under
// "I2 Language") and re-localizes; Localize sets its object's text; ScriptLocalization.Get and LocalizedString give a
// term's translation, or the term itself when it has none.
// A plain stand-in written from the game's calls, not the package's source.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace I2.Loc
{
    [Serializable]
    public class TermData
    {
        public string Term;
        public string[] Languages;
    }

    public class LanguageSource : MonoBehaviour
    {
        public List<string> Languages = new List<string>();
        public List<TermData> Terms = new List<TermData>();

        /// <summary>Host API: a term with its translations, in the order of Languages.</summary>
        public void AddTerm(string term, params string[] translations)
        {
            Terms.RemoveAll(t => t.Term == term);
            Terms.Add(new TermData { Term = term, Languages = translations });
        }

        /// <summary>The translation of the term in the language, or null when there is none.</summary>
        internal string GetTranslation(string term, string language)
        {
            int index = Languages.IndexOf(language);
            TermData data = Terms.Find(t => t.Term == term);
            if (index < 0 || data == null || data.Languages == null || index >= data.Languages.Length || string.IsNullOrEmpty(data.Languages[index]))
            {
                return null;
            }
            return data.Languages[index];
        }
    }

    public static class LocalizationManager
    {
        const string PrefsKey = "I2 Language";
        static string currentLanguage;
        internal static void Reset() { currentLanguage = null; }

        /// <summary>The language chosen last (also after a restart), else the first one of the sources.</summary>
        public static string CurrentLanguage
        {
            get
            {
                List<string> languages = GetAllLanguages();
                if (!languages.Contains(currentLanguage))
                {
                    string saved = PlayerPrefs.GetString(PrefsKey, string.Empty);
                    currentLanguage = languages.Contains(saved) ? saved : languages.Count > 0 ? languages[0] : null;
                }
                return currentLanguage;
            }
            set
            {
                currentLanguage = value;
                PlayerPrefs.SetString(PrefsKey, value);
                foreach (Localize localize in UnityEngine.Object.FindObjectsOfType<Localize>())
                {
                    if (localize.isActiveAndEnabled)
                    {
                        localize.OnLocalize();
                    }
                }
            }
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            var languages = new List<string>();
            foreach (LanguageSource source in UnityEngine.Object.FindObjectsOfType<LanguageSource>())
            {
                foreach (string language in source.Languages)
                {
                    if (!languages.Contains(language))
                    {
                        languages.Add(language);
                    }
                }
            }
            return languages;
        }

        internal static string GetTranslation(string term)
        {
            string language = CurrentLanguage;
            foreach (LanguageSource source in UnityEngine.Object.FindObjectsOfType<LanguageSource>())
            {
                string translation = source.GetTranslation(term, language);
                if (translation != null)
                {
                    return translation;
                }
            }
            return null;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string Term)
        {
            return LocalizationManager.GetTranslation(Term) ?? Term;
        }
    }

    public class Localize : MonoBehaviour
    {
        /// <summary>The text being set; the LocalizeEvent handlers may read and rewrite it.</summary>
        public static string MainTranslation;

        public string Term;
        public UnityEvent LocalizeEvent = new UnityEvent();

        void OnEnable() { OnLocalize(); }

        public void SetTerm(string primary)
        {
            if (!string.IsNullOrEmpty(primary))
            {
                Term = primary;
            }
            OnLocalize();
        }

        /// <summary>Translates the term, lets LocalizeEvent adjust MainTranslation, then shows it on the object's text.</summary>
        internal void OnLocalize()
        {
            if (string.IsNullOrEmpty(Term))
            {
                return;
            }
            MainTranslation = ScriptLocalization.Get(Term);
            LocalizeEvent.Invoke();
            TMP_Text text = GetComponent<TMP_Text>();
            if (text != null)
            {
                text.text = MainTranslation;
            }
        }
    }

    [Serializable]
    public struct LocalizedString
    {
        public string mTerm;

        public static implicit operator string(LocalizedString s) { return ScriptLocalization.Get(s.mTerm); }
        public static implicit operator LocalizedString(string term) { return new LocalizedString { mTerm = term }; }
        public override string ToString() { return this; }
    }
}
