/*
 * A group task definition holding child nodes: sub-task elements map to SubTaskDefinitionDto and
 * task-group elements to this same type, so groups can nest.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	[XmlInclude(typeof(SubTaskGroupDefinitionDto))]
	public class SubTaskGroupDefinitionDto : AbstractSubTaskDefinitionDto
	{
		[XmlElement(ElementName = "sub-task", Type = typeof(SubTaskDefinitionDto))]
		[XmlElement(ElementName = "task-group", Type = typeof(SubTaskGroupDefinitionDto))]
		public List<AbstractSubTaskDefinitionDto> SubTasks;
	}
}
