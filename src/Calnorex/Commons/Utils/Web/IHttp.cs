/*
 * A request: add headers, Send it, then read isDone, text, error and bytes.
 */
namespace Calnorex.Commons.Utils.Web
{
	public interface IHttp
	{
		bool isDone { get; }

		string text { get; }

		string error { get; }

		byte[] bytes { get; }

		void AddRequestHeader (string key, string value);

		void Send ();
	}
}
