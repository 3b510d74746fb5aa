using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using log4net;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Applications;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Preferences;

namespace Calnorex.Commons.Locale
{
    /// <summary>
    /// The texts of one language by key. A text may hold tokens: "{name}" is replaced by the value
    /// given under that name, "{#key}" by the text of another key. Tokens are resolved innermost
    /// first, so "{#Text.Tips.{tip}}" first takes the value of tip and then the text it names.
    /// A token that cannot be resolved stays as it is.
    /// </summary>
    public abstract class I18n
    {
        /// <summary>
        /// Replacements made at most for one text, so that a text that names itself ends.
        /// </summary>
        public const int DEFAULT_LIMIT = 256;

        /// <summary>
        /// A key of the texts naming the font that replaces a label's font in this language:
        /// FONT_PREFIX + font id.
        /// </summary>
        public const string FONT_PREFIX = "Font.";

        private static readonly Regex Token = new Regex(@"\{([^{}]*)\}");

        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Dictionary<string, string> texts = new Dictionary<string, string>();
        private readonly Dictionary<string, Font> defaultFonts = new Dictionary<string, Font>();
        private string language;

        /// <summary>
        /// Setting it loads the texts of that language and keeps the choice for the next start;
        /// a change of language is sent to the listeners of LanguageChangedEventArgs. Until it is
        /// set, the first use takes the initial language.
        /// </summary>
        public string Language
        {
            get
            {
                StartLanguage();
                return language;
            }
            set
            {
                bool changed = language != null && language != value;
                texts = Load(value);
                language = value;
                AppPrefs.Language = value;
                log.InfoFormat("Language {0}: {1} texts", value, texts.Count);
                BasicEventManager eventManager = changed ? Context.Instance.GetObjectOrDefault<BasicEventManager>("basicEventManager") : null;
                if (eventManager != null)
                {
                    eventManager.Dispatch(this, new LanguageChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// The texts of a language by key.
        /// </summary>
        protected abstract Dictionary<string, string> Load(string language);

        /// <summary>
        /// The language to start with.
        /// </summary>
        protected abstract string GetInitialLanguage();

        private Dictionary<string, string> Texts
        {
            get
            {
                StartLanguage();
                return texts;
            }
        }

        private void StartLanguage()
        {
            if (language == null)
            {
                Language = GetInitialLanguage();
            }
        }

        public string this[string key]
        {
            get { return GetText(key); }
        }

        public bool ContainKey(string key)
        {
            return Texts.ContainsKey(key);
        }

        public string GetText(string key, int limit)
        {
            return GetText(key, null, limit);
        }

        /// <summary>
        /// The text of key with its tokens resolved; a key without a text is taken as the text
        /// itself, so that "{#key}" can be passed too and a missing key shows as it is.
        /// </summary>
        public string GetText(string key, Dictionary<string, object> replaceObjs = null, int limit = DEFAULT_LIMIT)
        {
            string text;
            if (!Texts.TryGetValue(key, out text))
            {
                text = key;
            }
            return Resolve(text, replaceObjs, limit);
        }

        /// <summary>
        /// True when the text of key needs replacement values, so that it changes with them.
        /// </summary>
        public bool IsDynamicText(string key)
        {
            foreach (Match match in Token.Matches(GetText(key)))
            {
                if (!match.Groups[1].Value.StartsWith("#"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the font a label was made with and returns the id under which GetFont finds it.
        /// </summary>
        public string GetDefaultFontId(Font font)
        {
            defaultFonts[font.name] = font;
            return font.name;
        }

        /// <summary>
        /// The font that the texts of this language name for fontId, else the label's own font.
        /// </summary>
        public Font GetFont(string fontId)
        {
            string fontName;
            if (Texts.TryGetValue(FONT_PREFIX + fontId, out fontName))
            {
                Font font = Resources.Load<Font>("Fonts/" + fontName);
                if (font != null)
                {
                    return font;
                }
                log.WarnFormat("Font {0} of language {1} not found", fontName, language);
            }
            Font defaultFont;
            return defaultFonts.TryGetValue(fontId, out defaultFont) ? defaultFont : null;
        }

        private string Resolve(string text, Dictionary<string, object> replaceObjs, int limit)
        {
            int start = 0;
            while (limit > 0)
            {
                Match match = Token.Match(text, start);
                if (!match.Success)
                {
                    break;
                }
                string name = match.Groups[1].Value;
                string value = null;
                object replaceObj;
                if (name.StartsWith("#"))
                {
                    Texts.TryGetValue(name.Substring(1), out value);
                }
                else if (replaceObjs != null && replaceObjs.TryGetValue(name, out replaceObj) && replaceObj != null)
                {
                    value = replaceObj.ToString();
                }
                if (value == null)
                {
                    start = match.Index + match.Length;
                    continue;
                }
                text = text.Substring(0, match.Index) + value + text.Substring(match.Index + match.Length);
                start = 0;
                limit--;
            }
            return text;
        }
    }
}
