namespace Calnorex.Commons.Xml
{
	/// <summary>
	/// One attribute as read from an element: its local name (without prefix) and its decoded
	/// value.
	/// </summary>
	public class XmlAttribute
	{
		public XmlAttribute(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		public string Value { get; private set; }

		public override string ToString()
		{
			return Name + "=\"" + Value + "\"";
		}
	}
}
