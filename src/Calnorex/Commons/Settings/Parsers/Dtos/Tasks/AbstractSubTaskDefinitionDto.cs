/*
 * Base data object for task tree nodes, carrying only a type string; SubTaskDefinitionDto and
 * SubTaskGroupDefinitionDto derive from it.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	[XmlInclude(typeof(AbstractSubTaskDefinitionDto))]
	public class AbstractSubTaskDefinitionDto
	{
		public AbstractSubTaskDefinitionDto()
		{
		}

        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string Type {
            get; set;
        }
	}
}
