using System.Text;

namespace Calnorex.Commons.Utils.Web.Mocks
{
	/// <summary>
	/// A request whose answer its mock factory already has: it is done as soon as it is sent.
	/// </summary>
	public class MockHttp : IHttp
	{
		private readonly string answer;
		private bool sent;

		public MockHttp(string answer)
		{
			this.answer = answer;
		}

		public bool isDone
		{
			get { return sent; }
		}

		public string text
		{
			get { return sent ? answer : null; }
		}

		public string error
		{
			get { return null; }
		}

		public byte[] bytes
		{
			get { return sent ? Encoding.UTF8.GetBytes(answer) : null; }
		}

		public void AddRequestHeader(string key, string value)
		{
		}

		public void Send()
		{
			sent = true;
		}
	}
}
