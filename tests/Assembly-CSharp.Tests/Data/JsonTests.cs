/*
 * Checks the JSON model. An object built in code prints to text that parses back into an equal
 * object, with strings, longs, floats, booleans, arrays and nulls intact. Reading also gives
 * defaults for absent keys and null for text that is not a complete object.
 */
using Calnorex.Commons.Utils.Json;
using Xunit;

namespace AssemblyCSharp.Tests.Data
{
	public class JsonTests
	{
		[Fact]
		public void AnObjectRoundTripsThroughItsText()
		{
			var army = new JSONArray(new[] { 3, 7 });
			army.Add(new JSONValue(JSONValueType.Null));
			var user = new JSONObject();
			// The quote, backslash, newline and non-ASCII letter must all survive escaping and
			// unescaping.
			user.Add("nickname", "Kai \"the\" \\ first\n\u00e9");
			// This value lies above 2^53, where a double no longer holds every integer, so reading
			// it back exactly shows all its digits are kept.
			user.Add("vgnId", 9007199254740993L);
			user.Add("ratio", 2.0);
			user.Add("target", false);
			user.Add("army", army);
			var json = new JSONObject();
			json.Add("user", user);
			json.Add("level", -4);

			JSONObject read = JSONObject.Parse(json.ToString());

			// Comparing the printed text of both objects also shows that printing is stable across
			// a round trip.
			Assert.Equal(json.ToString(), read.ToString());
			JSONObject readUser = read.GetObject("user");
			Assert.Equal("Kai \"the\" \\ first\n\u00e9", readUser.GetString("nickname"));
			Assert.Equal(9007199254740993L, readUser.GetLong("vgnId"));
			// 2.0 stays a float and -4 an integer.
			Assert.Equal(JSONValueType.Float, readUser["ratio"].Type);
			Assert.Equal(-4, read.GetInteger("level"));
			Assert.False(readUser.GetBoolean("target"));
			Assert.Equal(new long[] { 3, 7 }, new[] { readUser.GetArray("army")[0].Integer, readUser.GetArray("army")[1].Integer });
			Assert.Equal(JSONValueType.Null, readUser.GetArray("army")[2].Type);
		}

		[Fact]
		public void AbsentKeysGiveDefaultsAndTextThatIsNoObjectGivesNull()
		{
			JSONObject json = JSONObject.Parse("{ \"a\" : null, \"b\" : [] }");

			Assert.Null(json.GetString("a"));
			Assert.Null(json.GetNullableInteger("missing"));
			Assert.Equal(0, json.GetInteger("missing"));
			Assert.Null(json.GetObject("missing"));
			Assert.Equal(0, json.GetArray("b").Length);
			// Truncated text and a top-level array both give null instead of throwing.
			Assert.Null(JSONObject.Parse("{\"a\": 1"));
			Assert.Null(JSONObject.Parse("[1, 2]"));
		}
	}
}
