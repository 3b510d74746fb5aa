using System;

namespace Calnorex.Commons.Xml.Attributes
{
	/// <summary>
	/// Binds a member to child elements of that name. On a list every such child adds one item;
	/// Type names the class to build when the member's own type is a list or an interface. A
	/// list may carry several, one per element name, each with the Type of its items.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
	public class XmlElement : Attribute
	{
		public string ElementName { get; set; }

		public string Namespace { get; set; }

		public bool IsNullable { get; set; }

		public Type Type { get; set; }
	}
}
