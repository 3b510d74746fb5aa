/*
 * A leaf task definition whose single Properties list takes two element kinds: property elements
 * become SubTaskPropertyDefinitionDto and property-ref elements become
 * SubTaskRefPropertyDefinitionDto.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	[XmlInclude(typeof(SubTaskDefinitionDto))]
	public class SubTaskDefinitionDto : AbstractSubTaskDefinitionDto
	{
		[XmlElement(ElementName = "property", Type = typeof(SubTaskPropertyDefinitionDto))]
		[XmlElement(ElementName = "property-ref", Type = typeof(SubTaskRefPropertyDefinitionDto))]
		public List<AbstractSubTaskPropertyDefinitionDto> Properties;
	}
}
