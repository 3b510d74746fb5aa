// Stands in for Prime31's JSON helper (Prime31.Json); hands on to System.Text.Json.
using System.Text.Json;

namespace Prime31
{
	public static class Json
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>
		/// The JSON text of an object, its public fields and properties included.
		/// </summary>
		public static string encode(object obj)
		{
			return obj == null ? "null" : JsonSerializer.Serialize(obj, obj.GetType(), options);
		}
	}
}
