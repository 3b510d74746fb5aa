// Stands in for Prime31's JSON pretty printer (Prime31.JsonFormatter); hands on to System.Text.Json.
using System.Text.Json;

namespace Prime31
{
	public static class JsonFormatter
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true };

		/// <summary>
		/// The same JSON, indented; null when the text is not JSON.
		/// </summary>
		public static string prettyPrint(string input)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(input))
				{
					return JsonSerializer.Serialize(document.RootElement, options);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}
