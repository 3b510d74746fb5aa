using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Settings;

namespace Calnorex.Game.Locale
{
    /// <summary>
    /// The game's languages; the texts of each are the resource "Locale/&lt;lang&gt;", one
    /// "key = value" a line, where "\n" in a value stands for a line break.
    /// </summary>
    public class GameI18n : I18n
    {
        public const string DEFAULT_LANG = "en";

        public static readonly string[] LANGS = { "en", "es", "pt", "ja" };

        /// <summary>
        /// Loads the texts of the initial language.
        /// </summary>
        public void Init()
        {
            Language = GetInitialLanguage();
        }

        /// <summary>
        /// True for a language of LANGS whose texts are shipped.
        /// </summary>
        public static bool IsValidLang(string lang)
        {
            return lang != null && System.Array.IndexOf(LANGS, lang) >= 0 && Resources.Load<TextAsset>(GetPath(lang)) != null;
        }

        /// <summary>
        /// The texts of a language; empty when none are shipped.
        /// </summary>
        public static Dictionary<string, string> LoadFromResources(string lang)
        {
            TextAsset asset = Resources.Load<TextAsset>(GetPath(lang));
            var texts = asset == null ? new Dictionary<string, string>() : LocalProperties.Parse(asset.text);
            foreach (string key in new List<string>(texts.Keys))
            {
                texts[key] = texts[key].Replace("\\n", "\n");
            }
            return texts;
        }

        protected override Dictionary<string, string> Load(string language)
        {
            return LoadFromResources(language);
        }

        /// <summary>
        /// The language chosen before, else English.
        /// </summary>
        protected override string GetInitialLanguage()
        {
            string lang = AppPrefs.Language;
            return IsValidLang(lang) ? lang : DEFAULT_LANG;
        }

        private static string GetPath(string lang)
        {
            return "Locale/" + lang;
        }
    }
}
