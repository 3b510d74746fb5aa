namespace Calnorex.Commons.Utils.Web.Mocks
{
	/// <summary>
	/// A part of a multipart request: a named field with its data.
	/// </summary>
	public class HttpPart
	{
		public HttpPart(string name, byte[] data, string contentType)
		{
			Name = name;
			Data = data;
			ContentType = contentType;
		}

		public string Name { get; private set; }

		public byte[] Data { get; private set; }

		public string ContentType { get; private set; }
	}
}
