using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenveFen
{
    /// <summary>
    /// The available languages and the chosen one, which is kept in PlayerPrefs.
    /// </summary>
    public static class Languages
    {
        public enum Language
        {
            English,
            Russian
        }

        /// <summary>
        /// Available languages with their codes; the code names the voice folder.
        /// </summary>
        public static Dictionary<Language, string> languages = new Dictionary<Language, string>
        {
            { Language.English, "en" },
            { Language.Russian, "ru" }
        };

        public delegate void LangChange(Language lang);
        public static event LangChange OnLangChange;

        private const string LangKey = "language";
        private const Language DefaultLanguage = Language.English;

        private static Language current = DefaultLanguage;

        /// <summary>
        /// Loads the saved language; an unknown or missing one gives the default.
        /// </summary>
        public static void Init()
        {
            Language lang;
            if (Enum.TryParse(PlayerPrefs.GetString(LangKey, DefaultLanguage.ToString()), out lang) && languages.ContainsKey(lang))
            {
                current = lang;
            }
            else
            {
                current = DefaultLanguage;
            }
        }

        public static Language GetLanguage()
        {
            return current;
        }

        public static void SetLanguage(Language lang)
        {
            current = lang;
            PlayerPrefs.SetString(LangKey, lang.ToString());
            PlayerPrefs.Save();

            if (OnLangChange != null)
            {
                OnLangChange(lang);
            }
        }
    }
}
