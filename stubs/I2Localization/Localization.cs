// Stand-in for I2 Localization: language sources in the scene and the manager that picks the language.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    [Serializable]
    public class TermData
    {
        public string Term;
        /// <summary>The translations, in the order of the source's languages.</summary>
        public string[] Languages = new string[0];
    }

    /// <summary>
    /// Holds language names (such as "English", "Chinese") and the terms translated into them.
    /// </summary>
    public class LanguageSource : MonoBehaviour
    {
        public List<string> mLanguages = new List<string>();
        public List<TermData> mTerms = new List<TermData>();

        void Awake()
        {
            LocalizationManager.Sources.Add(this);
        }

        void OnDestroy()
        {
            LocalizationManager.Sources.Remove(this);
        }
    }

    public static class LocalizationManager
    {
        internal static readonly List<LanguageSource> Sources = new List<LanguageSource>();
        static string currentLanguage;

        static LocalizationManager()
        {
            EngineLoop.OnReset += () =>
            {
                Sources.Clear();
                currentLanguage = null;
            };
        }

        /// <summary>
        /// Only a language a source has can be set; any other is refused with a warning.
        /// </summary>
        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                string language = FindLanguage(value, true);
                if (language == null)
                {
                    Debug.LogWarning("I2 Localization: no source has the language " + value);
                    return;
                }
                currentLanguage = language;
                Debug.Log("Language: " + language);
            }
        }

        /// <summary>
        /// Discarding the region lets "English (Canada)" match "English". Sources are always
        /// initialized here, so the last argument changes nothing.
        /// </summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion, bool Initialize)
        {
            return FindLanguage(Language, AllowDiscartingRegion) != null;
        }

        /// <summary>
        /// The term in the current language, or null when no source translates it. None of the
        /// game's languages is written right to left, so the RTL arguments change nothing.
        /// </summary>
        public static string GetTermTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL)
        {
            foreach (LanguageSource source in Sources)
            {
                int index = source.mLanguages.IndexOf(currentLanguage);
                TermData term = source.mTerms.Find(t => t.Term == Term);
                if (index >= 0 && term != null && index < term.Languages.Length && !string.IsNullOrEmpty(term.Languages[index]))
                {
                    return term.Languages[index];
                }
            }
            return null;
        }

        /// <summary>
        /// The source's own name for the language.
        /// </summary>
        static string FindLanguage(string name, bool allowDiscardingRegion)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            foreach (LanguageSource source in Sources)
            {
                string found = source.mLanguages.Find(l => l == name || (allowDiscardingRegion && WithoutRegion(l) == WithoutRegion(name)));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static string WithoutRegion(string language)
        {
            int region = language.IndexOfAny(new[] { '(', '[' });
            return (region < 0 ? language : language.Substring(0, region)).Trim();
        }
    }
}
