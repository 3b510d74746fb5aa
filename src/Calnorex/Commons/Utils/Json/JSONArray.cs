/*
 * Holds JSON values in order, writes them as JSON text through each value's ToString, and can be
 * built from a list of integers.
 */
namespace Calnorex.Commons.Utils.Json {

    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// An ordered list of JSON values.
    /// </summary>
    public class JSONArray : IEnumerable<JSONValue> {

        private readonly List<JSONValue> values = new List<JSONValue>();

        public JSONArray() {
        }

        public JSONArray(IEnumerable<int> integers) {
            foreach (int integer in integers) {
                // Each int widens to long and goes through JSONValue's implicit conversion, so it
                // is stored as an Integer.
                values.Add(integer);
            }
        }

        public int Length {
            get { return values.Count; }
        }

        public JSONValue this[int index] {
            get { return values[index]; }
        }

        public void Add(JSONValue value) {
            // A null becomes an explicit JSON null, so it still counts in Length and prints as
            // null.
            values.Add(value ?? new JSONValue(JSONValueType.Null));
        }

        public IEnumerator<JSONValue> GetEnumerator() {
            return values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public override string ToString() {
            return "[" + string.Join(",", values) + "]";
        }
    }
}
