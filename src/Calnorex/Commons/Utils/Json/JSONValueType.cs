/*
 * Kinds of JSON value, with numbers split into Float and Integer.
 */
namespace Calnorex.Commons.Utils.Json
{
	public enum JSONValueType
	{
		String,
		Float,
		Integer,
		Object,
		Array,
		Boolean,
		Null
	}
}
