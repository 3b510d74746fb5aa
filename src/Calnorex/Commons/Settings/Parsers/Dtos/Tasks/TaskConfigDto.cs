/*
 * Root data object for a task config element in the task schema namespace; its definitions appear
 * as task items inside one tasks wrapper element.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
	[XmlRoot(ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/task")]
	[XmlInclude(typeof(TaskConfigDto))]
	public class TaskConfigDto
	{
		[XmlArray(ElementName = "tasks", Namespace = "http://www.calnorex.com/schema/game/task", IsNullable = false)]
		[XmlArrayItem(ElementName = "task", Namespace = "http://www.calnorex.com/schema/game/task")]
		public List<TaskDefinitionDto> Definitions;
	}
}
