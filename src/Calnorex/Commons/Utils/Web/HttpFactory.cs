using System;
using System.Collections.Generic;
using System.Text;
using Calnorex.Commons.Utils.Web.Mocks;

namespace Calnorex.Commons.Utils.Web
{
	/// <summary>
	/// Makes the game's HTTP requests. A request to an address that the mock factory applies to is
	/// answered by it; any other goes through the engine. Timeouts are milliseconds; zero or less
	/// means none.
	/// </summary>
	public static class HttpFactory
	{
		public static IHttpMockFactory MockFactory { get; set; }

		public static IHttp CreateGet(string url)
		{
			return CreateGet(url, null, -1);
		}

		/// <summary>
		/// The form goes in the query string.
		/// </summary>
		public static IHttp CreateGet(string url, Dictionary<string, string> form, int timeout)
		{
			if (MockFactory != null && MockFactory.AppliesTo(url))
			{
				return MockFactory.CreateGet(url, form, timeout);
			}
			string query = Encode(form);
			return new UnityHttp(query.Length == 0 ? url : url + (url.Contains("?") ? "&" : "?") + query, null, timeout);
		}

		/// <summary>
		/// The form goes in the body, URL encoded.
		/// </summary>
		public static IHttp CreatePost(string url, Dictionary<string, string> form, int timeout)
		{
			if (MockFactory != null && MockFactory.AppliesTo(url))
			{
				return MockFactory.CreatePost(url, form, timeout);
			}
			var http = new UnityHttp(url, Encoding.UTF8.GetBytes(Encode(form)), timeout);
			http.AddRequestHeader("Content-Type", "application/x-www-form-urlencoded");
			return http;
		}

		private static string Encode(Dictionary<string, string> form)
		{
			var encoded = new StringBuilder();
			if (form != null)
			{
				foreach (var pair in form)
				{
					if (encoded.Length > 0)
					{
						encoded.Append('&');
					}
					encoded.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
				}
			}
			return encoded.ToString();
		}
	}
}
