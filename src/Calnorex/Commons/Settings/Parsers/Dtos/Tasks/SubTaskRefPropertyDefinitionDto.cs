/*
 * A property that carries a ref string in place of a value, alongside the name it inherits from
 * the abstract base.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	[XmlInclude(typeof(SubTaskRefPropertyDefinitionDto))]
	public class SubTaskRefPropertyDefinitionDto : AbstractSubTaskPropertyDefinitionDto
	{
        public SubTaskRefPropertyDefinitionDto()
		{
		}

        [XmlAttribute(AttributeName = "ref", Type = typeof(string))]
        public string Ref {
			get; set;
		}
	}
}
