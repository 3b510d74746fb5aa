using System;

namespace Calnorex.Commons.Xml.Attributes
{
	/// <summary>
	/// Collects, as a list of Calnorex.Commons.Xml.XmlAttribute, every attribute of the element
	/// that no other member binds.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class XmlAnyAttribute : Attribute
	{
	}
}
