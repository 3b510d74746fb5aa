using System.Collections.Generic;
using System.Text;

namespace Calnorex.Commons.Utils.Web.Mocks
{
	/// <summary>
	/// Answers every request at once with the text that Answer gives for its address and fields.
	/// A body posted whole comes as the field "body"; the parts of a multipart request as fields
	/// of their names.
	/// </summary>
	public abstract class HttpMockFactory : IHttpMockFactory
	{
		public virtual bool AppliesTo(string url)
		{
			return true;
		}

		public IHttp CreateGet(string url, Dictionary<string, string> form, int timeout)
		{
			return new MockHttp(Answer(url, form ?? new Dictionary<string, string>()));
		}

		public IHttp CreatePost(string url, Dictionary<string, string> form, int timeout)
		{
			return CreateGet(url, form, timeout);
		}

		public IHttp CreatePost(string url, byte[] data, string contentType, int timeout)
		{
			return CreateGet(url, new Dictionary<string, string> { { "body", Encoding.UTF8.GetString(data) } }, timeout);
		}

		public IHttp CreateMultipart(string url, HttpPart[] parts, int timeout)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (HttpPart part in parts)
			{
				form[part.Name] = Encoding.UTF8.GetString(part.Data);
			}
			return CreateGet(url, form, timeout);
		}

		protected abstract string Answer(string url, Dictionary<string, string> form);
	}
}
