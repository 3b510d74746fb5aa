/*
 * Holds one JSON value as a type tag plus the one property that type uses. It is built through the
 * typed constructors or the implicit conversions, and writes itself back as JSON text. Passing
 * null for a string, object or array gives a Null value rather than a null reference.
 */
namespace Calnorex.Commons.Utils.Json {

    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// One JSON value of any kind. Only the property of its Type holds it: Str, Integer, Float,
    /// Boolean, Obj or Array. Integers and floats are kept apart, so 3 and 3.0 are different
    /// kinds; Float also answers for an Integer value.
    /// </summary>
    public class JSONValue {

        public JSONValue(JSONValueType type) {
            Type = type;
        }

        public JSONValue(string str) {
            if (str == null) {
                Type = JSONValueType.Null;
            } else {
                Type = JSONValueType.String;
                Str = str;
            }
        }

        public JSONValue(long integer) {
            Type = JSONValueType.Integer;
            Integer = integer;
        }

        public JSONValue(double number) {
            Type = JSONValueType.Float;
            Float = number;
        }

        public JSONValue(bool boolean) {
            Type = JSONValueType.Boolean;
            Boolean = boolean;
        }

        public JSONValue(JSONObject obj) {
            Type = obj == null ? JSONValueType.Null : JSONValueType.Object;
            Obj = obj;
        }

        public JSONValue(JSONArray array) {
            Type = array == null ? JSONValueType.Null : JSONValueType.Array;
            Array = array;
        }

        public JSONValueType Type { get; private set; }

        public string Str { get; private set; }

        public long Integer { get; private set; }

        private double number;

        public double Float {
            // An Integer answers here too: Integer 3 reads as 3.0, so a caller that wants any kind
            // of number can read Float.
            get { return Type == JSONValueType.Integer ? Integer : number; }
            private set { number = value; }
        }

        public bool Boolean { get; private set; }

        public JSONObject Obj { get; private set; }

        public JSONArray Array { get; private set; }

        /// <summary>
        /// These conversions let callers pass plain values where a JSONValue is wanted, as in
        /// JSONObject.Add(key, 5) or JSONArray.Add("x").
        /// </summary>
        public static implicit operator JSONValue(string str) {
            return new JSONValue(str);
        }

        public static implicit operator JSONValue(long integer) {
            return new JSONValue(integer);
        }

        public static implicit operator JSONValue(double number) {
            return new JSONValue(number);
        }

        public static implicit operator JSONValue(bool boolean) {
            return new JSONValue(boolean);
        }

        public static implicit operator JSONValue(JSONObject obj) {
            return new JSONValue(obj);
        }

        public static implicit operator JSONValue(JSONArray array) {
            return new JSONValue(array);
        }

        /// <summary>
        /// The value as JSON text.
        /// </summary>
        public override string ToString() {
            switch (Type) {
                case JSONValueType.String:
                    return Quote(Str);
                case JSONValueType.Integer:
                    return Integer.ToString(CultureInfo.InvariantCulture);
                case JSONValueType.Float:
                    // The "R" format keeps enough digits to read the same double back, and the
                    // invariant culture makes the separator always a point. Text with an exponent
                    // E, or NaN or Infinity (caught by N and I), gets no ".0": 3 becomes "3.0",
                    // while 1E+20 stays as it is.
                    string text = Float.ToString("R", CultureInfo.InvariantCulture);
                    // A float keeps a decimal point, so it reads back as a float.
                    return text.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? text + ".0" : text;
                case JSONValueType.Boolean:
                    return Boolean ? "true" : "false";
                case JSONValueType.Object:
                    return Obj.ToString();
                case JSONValueType.Array:
                    return Array.ToString();
                // This covers Null, so a Null value prints as null.
                default:
                    return "null";
            }
        }

        internal static string Quote(string str) {
            StringBuilder builder = new StringBuilder("\"");
            foreach (char c in str) {
                switch (c) {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    default:
                        if (c < ' ') {
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        } else {
                            builder.Append(c);
                        }
                        break;
                }
            }
            return builder.Append('"').ToString();
        }
    }
}
