using System;

namespace Calnorex.Commons.Xml.Attributes
{
	/// <summary>
	/// Names the root element of a settings file. Without it the root is named after the class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class XmlRoot : Attribute
	{
		public string ElementName { get; set; }

		public string Namespace { get; set; }
	}
}
