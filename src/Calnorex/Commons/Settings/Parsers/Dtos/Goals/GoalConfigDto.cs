/*
 * Root DTO for goal configuration: a "config" element in the goal namespace with a default schema
 * location and a "goals" wrapper. Its "goal" items become GoalDefinitionDto entries.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Goals
{
	[XmlRoot (ElementName = "config", Namespace = "http://www.calnorex.com/schema/game/goal")]
	[XmlInclude(typeof(GoalConfigDto))]
	public class GoalConfigDto {
		[XmlAttribute (AttributeName="schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
		public string xsiSchemaLocation = "schema/goal-config.xsd";

		[XmlArray(ElementName = "goals", Namespace="http://www.calnorex.com/schema/game/goal", IsNullable=false),
		 XmlArrayItem(ElementName = "goal", Namespace="http://www.calnorex.com/schema/game/goal")]
		public List<GoalDefinitionDto> Goals;
	}
}
