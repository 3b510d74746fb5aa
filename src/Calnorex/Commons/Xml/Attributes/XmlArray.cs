using System;

namespace Calnorex.Commons.Xml.Attributes
{
	/// <summary>
	/// Binds a list to a wrapper element whose children are the items (see XmlArrayItem). A
	/// missing wrapper leaves the list as it is; an empty one gives an empty list.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class XmlArray : Attribute
	{
		public string ElementName { get; set; }

		public string Namespace { get; set; }

		public bool IsNullable { get; set; }
	}
}
