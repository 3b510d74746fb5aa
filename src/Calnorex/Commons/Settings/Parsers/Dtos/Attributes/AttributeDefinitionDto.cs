/*
 * Names an attribute together with its default, both kept as strings. The XML "name" attribute
 * maps to Key and "default" maps to DefaultValue.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Attributes
{
	public class AttributeDefinitionDto {
		public AttributeDefinitionDto() {
		}

		[XmlAttribute (AttributeName="name", Type=typeof(string))]
		public string Key {
			get;
			set;
		}

		[XmlAttribute (AttributeName="default", Type=typeof(string))]
		public string DefaultValue {
			get;
			set;
		}
	}
}
