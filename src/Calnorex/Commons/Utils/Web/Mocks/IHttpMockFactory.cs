using System.Collections.Generic;

namespace Calnorex.Commons.Utils.Web.Mocks
{
	/// <summary>
	/// Builds IHttp objects for URLs that AppliesTo accepts, covering GET, form POST, raw byte POST
	/// with a content type, and multipart requests, each with a timeout.
	/// </summary>
	public interface IHttpMockFactory
    {
		bool AppliesTo(string url);

		IHttp CreateGet(string url, Dictionary<string, string> form, int timeout);

		IHttp CreatePost(string url, Dictionary<string, string> form, int timeout);

		IHttp CreatePost(string url, byte[] data, string contentType, int timeout);

		IHttp CreateMultipart(string url, HttpPart[] parts, int timeout);
	}
}
