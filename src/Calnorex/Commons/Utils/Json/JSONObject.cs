/*
 * Stores a JSON object as a key list for order plus a dictionary for lookup, and reads and writes
 * its text form. Every typed getter goes through Get, which treats a JSON null like an absent key,
 * and converts between kinds where it can. Parse is a recursive-descent reader: ParseValue,
 * ParseString, Expect and SkipSpace share one position that each advances past what it consumed,
 * and an error deep inside surfaces as an exception that Parse turns into a logged null.
 */
namespace Calnorex.Commons.Utils.Json {

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using log4net;

    /// <summary>
    /// A JSON object: values by key, kept in the order they were added. The typed getters answer
    /// the type's default (null, 0, false) for a key that is absent or null.
    /// </summary>
    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>> {

        private static readonly ILog log = LogManager.GetLogger(typeof(JSONObject));

        /// <summary>
        /// Keys and values must stay in step: every key of the dictionary appears exactly once in
        /// this list.
        /// </summary>
        private readonly List<string> keys = new List<string>();

        private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

        public IEnumerable<string> Keys {
            get { return keys; }
        }

        public int Count {
            get { return keys.Count; }
        }

        /// <summary>
        /// The value under the key, or null when the key is absent.
        /// </summary>
        public JSONValue this[string key] {
            get {
                JSONValue value;
                return values.TryGetValue(key, out value) ? value : null;
            }
        }

        /// <summary>
        /// Adding a key again replaces its value and keeps its place.
        /// </summary>
        public void Add(string key, JSONValue value) {
            if (!values.ContainsKey(key)) {
                keys.Add(key);
            }
            values[key] = value ?? new JSONValue(JSONValueType.Null);
        }

        public bool ContainsKey(string key) {
            return values.ContainsKey(key);
        }

        public string GetString(string key) {
            JSONValue value = Get(key);
            // Any other kind gives its JSON text, so the number 5 gives "5" and an object gives
            // its serialised form.
            return value == null ? null : value.Type == JSONValueType.String ? value.Str : value.ToString();
        }

        public int GetInteger(string key) {
            // Shares GetLong's conversions, so "12" and 12.7 both give 12 before the cast to int.
            return (int)GetLong(key);
        }

        public int? GetNullableInteger(string key) {
            return Get(key) == null ? (int?)null : GetInteger(key);
        }

        public long GetLong(string key) {
            JSONValue value = Get(key);
            if (value == null) {
                return 0;
            }
            switch (value.Type) {
                case JSONValueType.Integer:
                    return value.Integer;
                case JSONValueType.Float:
                    // The cast drops the fraction toward zero: 2.9 gives 2 and -2.9 gives -2.
                    return (long)value.Float;
                case JSONValueType.String:
                    // A string that is not a whole number makes long.Parse throw a
                    // FormatException.
                    return long.Parse(value.Str, CultureInfo.InvariantCulture);
                default:
                    throw new FormatException("JSON value of " + key + " is no number: " + value);
            }
        }

        public bool GetBoolean(string key) {
            JSONValue value = Get(key);
            // A boolean gives its own value. A string goes through bool.Parse, which accepts true
            // or false in any case and throws for anything else. Numbers and other kinds give
            // false.
            return value != null && (value.Type == JSONValueType.Boolean ? value.Boolean : value.Type == JSONValueType.String && bool.Parse(value.Str));
        }

        public JSONObject GetObject(string key) {
            JSONValue value = Get(key);
            // Obj is set only for an Object value, so a key holding a string or a number also
            // gives null.
            return value == null ? null : value.Obj;
        }

        public JSONArray GetArray(string key) {
            JSONValue value = Get(key);
            return value == null ? null : value.Array;
        }

        private JSONValue Get(string key) {
            JSONValue value = this[key];
            // Folding JSON null into null here is what makes every typed getter return its default
            // for it.
            return value == null || value.Type == JSONValueType.Null ? null : value;
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() {
            foreach (string key in keys) {
                yield return new KeyValuePair<string, JSONValue>(key, values[key]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public override string ToString() {
            StringBuilder builder = new StringBuilder("{");
            foreach (string key in keys) {
                // Anything past the opening brace means an earlier pair, which needs a comma
                // before this one.
                if (builder.Length > 1) {
                    builder.Append(',');
                }
                builder.Append(JSONValue.Quote(key)).Append(':').Append(values[key]);
            }
            return builder.Append('}').ToString();
        }

        #region Parsing

        /// <summary>
        /// Reads a JSON object; text that is not one gives null (and an error in the log).
        /// </summary>
        public static JSONObject Parse(string text) {
            try {
                int pos = 0;
                // Parsing accepts any value first; the check below then rejects arrays, scalars
                // and text left after the object, so "[1]" and "{} x" both fail.
                JSONValue value = ParseValue(text, ref pos);
                SkipSpace(text, ref pos);
                if (value.Type != JSONValueType.Object || pos != text.Length) {
                    throw new FormatException("not one JSON object");
                }
                return value.Obj;
            } catch (Exception e) {
                if (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException) {
                    log.ErrorFormat("Cannot parse JSON ({0}): {1}", e.Message, text);
                    return null;
                }
                throw;
            }
        }

        private static JSONValue ParseValue(string text, ref int pos) {
            SkipSpace(text, ref pos);
            // There is no end-of-text check here: an unfinished document such as {"a": runs past
            // the end and throws IndexOutOfRangeException, which Parse catches.
            char c = text[pos];
            if (c == '{') {
                JSONObject obj = new JSONObject();
                pos++;
                SkipSpace(text, ref pos);
                // An empty object is handled before the loop, because the loop always expects a
                // key.
                if (text[pos] == '}') {
                    pos++;
                    return obj;
                }
                while (true) {
                    SkipSpace(text, ref pos);
                    string key = ParseString(text, ref pos);
                    SkipSpace(text, ref pos);
                    Expect(text, ref pos, ':');
                    // A repeated key keeps its first position and takes the later value, as Add
                    // does.
                    obj.Add(key, ParseValue(text, ref pos));
                    SkipSpace(text, ref pos);
                    if (text[pos] == '}') {
                        pos++;
                        return obj;
                    }
                    Expect(text, ref pos, ',');
                }
            }
            if (c == '[') {
                JSONArray array = new JSONArray();
                pos++;
                SkipSpace(text, ref pos);
                if (text[pos] == ']') {
                    pos++;
                    return array;
                }
                while (true) {
                    array.Add(ParseValue(text, ref pos));
                    SkipSpace(text, ref pos);
                    if (text[pos] == ']') {
                        pos++;
                        return array;
                    }
                    Expect(text, ref pos, ',');
                }
            }
            if (c == '"') {
                return ParseString(text, ref pos);
            }
            foreach (string word in new[] { "true", "false", "null" }) {
                // Only the literal's letters are matched, with nothing checked after them;
                // whatever follows must then fit the caller's next Expect.
                if (string.CompareOrdinal(text, pos, word, 0, word.Length) == 0) {
                    pos += word.Length;
                    return word == "null" ? new JSONValue(JSONValueType.Null) : new JSONValue(word == "true");
                }
            }
            int start = pos;
            // Gathers any run of number characters and leaves their order to the parse below. For
            // example, "1-2" gets through here but throws there, and a stray character gives an
            // empty run that also throws.
            while (pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0) {
                pos++;
            }
            string number = text.Substring(start, pos - start);
            // A point or an exponent makes a Float, otherwise the value is an Integer: "3" gives
            // Integer 3, while "3.0" and "1e3" give Floats.
            if (number.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0) {
                return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return long.Parse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        private static string ParseString(string text, ref int pos) {
            Expect(text, ref pos, '"');
            StringBuilder builder = new StringBuilder();
            // Each step reads one character and moves past it, so the loop ends with pos just
            // after the closing quote.
            for (char c = text[pos++]; c != '"'; c = text[pos++]) {
                if (c != '\\') {
                    builder.Append(c);
                    continue;
                }
                c = text[pos++];
                switch (c) {
                    case 'n': builder.Append('\n'); break;
                    case 'r': builder.Append('\r'); break;
                    case 't': builder.Append('\t'); break;
                    case 'b': builder.Append('\b'); break;
                    case 'f': builder.Append('\f'); break;
                    case 'u':
                        builder.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        pos += 4;
                        break;
                    // Any other escaped character stands for itself, which covers \", \\ and \/.
                    default: builder.Append(c); break;
                }
            }
            return builder.ToString();
        }

        private static void Expect(string text, ref int pos, char c) {
            if (text[pos] != c) {
                throw new FormatException("expected '" + c + "' at " + pos);
            }
            pos++;
        }

        private static void SkipSpace(string text, ref int pos) {
            // Stops at the end of text without failing; the caller's next index read is what
            // throws.
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) {
                pos++;
            }
        }

        #endregion
    }
}
