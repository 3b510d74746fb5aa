/*
 * Checks how HttpFactory routes requests. A URL that a registered mock factory applies to gets
 * that factory's answer, and any other URL, including a local file path, is sent through the
 * engine. RecordingMockFactory answers with a text built from the method, the URL and the form,
 * and Answered is a response that is already done and carries that text. Dispose clears the mock
 * factory so later tests are not routed through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Calnorex.Commons.Utils.Web;
using Calnorex.Commons.Utils.Web.Mocks;
using Xunit;

namespace AssemblyCSharp.Tests.Profiles
{
	public class HttpTests : EngineTest
	{
		/// <summary>
		/// The mock factory is global. Resetting it here keeps it from answering requests in other
		/// tests.
		/// </summary>
		public override void Dispose()
		{
			HttpFactory.MockFactory = null;
			base.Dispose();
		}

		[Fact]
		public void MockedAddressesAreAnsweredByTheMockAndOthersGoThroughTheEngine()
		{
			var mock = new RecordingMockFactory("sandbox://backend");
			HttpFactory.MockFactory = mock;
			string file = Path.Combine(Path.GetTempPath(), "http-test-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(file, "{\"ok\":true}");
			try
			{
				// The mock answers at once. No Send is needed before reading the text.
				IHttp mocked = HttpFactory.CreatePost("sandbox://backend/messages", new Dictionary<string, string> { { "request", "x" } }, -1);
				IHttp local = HttpFactory.CreateGet(file);
				// This URL does not start with the mock's base URL, so it goes through the engine
				// with the form turned into a query string. The engine reports an error for it.
				IHttp remote = HttpFactory.CreateGet("sandbox://elsewhere/data", new Dictionary<string, string> { { "a b", "1&2" } }, 10000);
				local.Send();
				remote.Send();

				Assert.Equal("POST sandbox://backend/messages request=x", mocked.text);
				Assert.True(local.isDone);
				Assert.Null(local.error);
				Assert.Equal("{\"ok\":true}", local.text);
				Assert.NotNull(remote.error);
				// The form's key and value are escaped in the query: the space becomes %20 and the
				// ampersand becomes %26.
				Assert.Equal("[GET sandbox://elsewhere/data?a%20b=1%262]", remote.ToString());
			}
			finally
			{
				File.Delete(file);
			}
		}

		private class RecordingMockFactory : IHttpMockFactory
		{
			private readonly string baseUrl;

			public RecordingMockFactory(string baseUrl)
			{
				this.baseUrl = baseUrl;
			}

			/// <summary>
			/// A plain prefix match. Any URL that begins with the base text is taken, including one
			/// where the host only starts with the same characters.
			/// </summary>
			public bool AppliesTo(string url)
			{
				return url.StartsWith(baseUrl);
			}

			public IHttp CreateGet(string url, Dictionary<string, string> form, int timeout)
			{
				return Answer("GET", url, form);
			}

			public IHttp CreatePost(string url, Dictionary<string, string> form, int timeout)
			{
				return Answer("POST", url, form);
			}

			public IHttp CreatePost(string url, byte[] data, string contentType, int timeout)
			{
				throw new NotSupportedException();
			}

			public IHttp CreateMultipart(string url, HttpPart[] parts, int timeout)
			{
				throw new NotSupportedException();
			}

			/// <summary>
			/// The text is the method, a space, the URL, and then " key=value" for each form pair
			/// in the dictionary's order. For example, a POST with request=x gives the text checked
			/// in the test.
			/// </summary>
			private static IHttp Answer(string method, string url, Dictionary<string, string> form)
			{
				var text = method + " " + url;
				foreach (var pair in form)
				{
					text += " " + pair.Key + "=" + pair.Value;
				}
				return new Answered(text);
			}
		}

		/// <summary>
		/// A response that is always done, has no error and no bytes, and whose header and Send
		/// calls do nothing.
		/// </summary>
		private class Answered : IHttp
		{
			public Answered(string text)
			{
				this.text = text;
			}

			public bool isDone { get { return true; } }
			public string text { get; private set; }
			public string error { get { return null; } }
			public byte[] bytes { get { return null; } }

			public void AddRequestHeader(string key, string value)
			{
			}

			public void Send()
			{
			}
		}
	}
}
