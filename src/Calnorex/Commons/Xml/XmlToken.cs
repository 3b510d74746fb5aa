namespace Calnorex.Commons.Xml
{
	/// <summary>
	/// One token of the input with the line and column where it starts (both from 1). Value holds
	/// the name of an Identifier, the decoded text of a String or Text, and the message of an
	/// Error.
	/// </summary>
	public class XmlToken
	{
		public XmlToken(XmlTokenType type, string value, int line, int column)
		{
			Type = type;
			Value = value;
			Line = line;
			Column = column;
		}

		public XmlTokenType Type { get; private set; }

		public string Value { get; private set; }

		public int Line { get; private set; }

		public int Column { get; private set; }

		public override string ToString()
		{
			return Type + (Value != null ? " '" + Value + "'" : string.Empty);
		}
	}
}
