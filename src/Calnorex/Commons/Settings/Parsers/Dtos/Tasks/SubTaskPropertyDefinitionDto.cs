/*
 * A property with a literal value, adding string value and type attributes to the inherited name;
 * the type stays plain text and is not parsed here.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	[XmlInclude(typeof(SubTaskRefPropertyDefinitionDto))]
	public class SubTaskPropertyDefinitionDto : AbstractSubTaskPropertyDefinitionDto
	{

		public SubTaskPropertyDefinitionDto()
		{
		}

        [XmlAttribute(AttributeName = "value", Type = typeof(string))]
        public string Value {
			get; set;
		}

        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string Type {
			get; set;
		}
	}
}
