using System.Collections.Generic;

namespace Calnorex.Commons.Xml
{
	/// <summary>
	/// One step of the document: an element with its attributes, the end of an element, a run
	/// of text, or the end of the file. Names are local names: a prefix such as "xsi:" is dropped.
	/// </summary>
	public class XmlEntity
	{
		public XmlEntity(XmlEntityType type, string name, string value, List<XmlAttribute> attributes, int line, int column)
		{
			Type = type;
			Name = name;
			Value = value;
			Attributes = attributes;
			Line = line;
			Column = column;
		}

		public XmlEntityType Type { get; private set; }

		public string Name { get; private set; }

		/// <summary>
		/// The text of a Text entity.
		/// </summary>
		public string Value { get; private set; }

		/// <summary>
		/// The attributes of an Element, namespace declarations left out.
		/// </summary>
		public List<XmlAttribute> Attributes { get; private set; }

		public int Line { get; private set; }

		public int Column { get; private set; }
	}
}
