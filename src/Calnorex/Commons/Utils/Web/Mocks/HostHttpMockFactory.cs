using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace Calnorex.Commons.Utils.Web.Mocks
{
	/// <summary>
	/// Hands each request to the mock factory added for the address it starts with; requests to
	/// any other address are not mocked.
	/// </summary>
	public class HostHttpMockFactory : IHttpMockFactory
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private readonly Dictionary<string, IHttpMockFactory> factories = new Dictionary<string, IHttpMockFactory>();

		/// <summary>
		/// A profile with no such address gets no mock for it.
		/// </summary>
		public void Add(string baseUrl, IHttpMockFactory factory)
		{
			if (string.IsNullOrEmpty(baseUrl))
			{
				log.WarnFormat("No address to mock with {0}", factory.GetType().Name);
				return;
			}
			log.InfoFormat("Requests to {0} answered by {1}", baseUrl, factory.GetType().Name);
			factories[baseUrl] = factory;
		}

		public bool AppliesTo(string url)
		{
			return Find(url) != null;
		}

		public IHttp CreateGet(string url, Dictionary<string, string> form, int timeout)
		{
			return Find(url).CreateGet(url, form, timeout);
		}

		public IHttp CreatePost(string url, Dictionary<string, string> form, int timeout)
		{
			return Find(url).CreatePost(url, form, timeout);
		}

		public IHttp CreatePost(string url, byte[] data, string contentType, int timeout)
		{
			return Find(url).CreatePost(url, data, contentType, timeout);
		}

		public IHttp CreateMultipart(string url, HttpPart[] parts, int timeout)
		{
			return Find(url).CreateMultipart(url, parts, timeout);
		}

		private IHttpMockFactory Find(string url)
		{
			foreach (KeyValuePair<string, IHttpMockFactory> factory in factories)
			{
				if (url.StartsWith(factory.Key) && factory.Value.AppliesTo(url))
				{
					return factory.Value;
				}
			}
			return null;
		}
	}
}
