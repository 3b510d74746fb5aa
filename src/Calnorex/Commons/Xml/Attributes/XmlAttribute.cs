using System;

namespace Calnorex.Commons.Xml.Attributes
{
	/// <summary>
	/// Binds a member to an attribute of the element, converted to the member's type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class XmlAttribute : Attribute
	{
		public string AttributeName { get; set; }

		public string Namespace { get; set; }

		public Type Type { get; set; }
	}
}
