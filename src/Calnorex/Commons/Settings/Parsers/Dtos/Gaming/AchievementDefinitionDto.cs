/*
 * Describes an achievement by an integer goal code and a list of "id" elements. Each id pairs a
 * network name with a value.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Gaming
{
	public class AchievementDefinitionDto
	{
		public AchievementDefinitionDto()
		{
		}

		[XmlAttribute (AttributeName="goal", Type=typeof(int))]
		public int GoalCode {
			get;
			set;
		}

		[XmlElement(ElementName = "id", Namespace="http://www.calnorex.com/schema/game/gaming")]
		public List<IdDefinitionDto> Ids;
	}
}
