using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.Utils.Web
{
	/// <summary>
	/// A request sent through the engine's WWW. It is done when the answer arrives or, with a
	/// timeout, when that time has passed with no answer.
	/// </summary>
	public class UnityHttp : IHttp
	{
		public const string TIMEOUT_ERROR = "Request timeout";

		private readonly string url;
		private readonly byte[] data;
		private readonly int timeout;
		private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		private WWW www;
		private float sentAt;

		/// <summary>
		/// With data the request is a POST.
		/// </summary>
		public UnityHttp(string url, byte[] data, int timeout)
		{
			this.url = url;
			this.data = data;
			this.timeout = timeout;
		}

		public bool isDone
		{
			get { return www != null && (www.isDone || TimedOut); }
		}

		public string text
		{
			get { return www != null && www.isDone ? www.text : null; }
		}

		public string error
		{
			get
			{
				if (www != null && !www.isDone && TimedOut)
				{
					return TIMEOUT_ERROR;
				}
				return www == null ? null : www.error;
			}
		}

		public byte[] bytes
		{
			get { return www != null && www.isDone ? www.bytes : null; }
		}

		public void AddRequestHeader(string key, string value)
		{
			headers[key] = value;
		}

		public void Send()
		{
			sentAt = Time.realtimeSinceStartup;
			www = data == null ? new WWW(url) : new WWW(url, data, headers);
		}

		private bool TimedOut
		{
			get { return timeout > 0 && (Time.realtimeSinceStartup - sentAt) * 1000f >= timeout; }
		}

		public override string ToString()
		{
			return string.Format("[{0} {1}]", data == null ? "GET" : "POST", url);
		}
	}
}
