using System;

namespace Calnorex.Commons.Xml.Attributes
{
	/// <summary>
	/// Names the item elements inside an XmlArray wrapper; other children are skipped.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
	public class XmlArrayItem : Attribute
	{
		public string ElementName { get; set; }

		public string Namespace { get; set; }
	}
}
