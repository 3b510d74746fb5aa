/*
 * Describes a leaderboard: its name, an optional matcher from the matcher namespace, and repeated
 * "id" elements giving per-network values.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Matchers;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Gaming
{
	public class LeaderboardDefinitionDto
	{
		public LeaderboardDefinitionDto()
		{
		}

		[XmlAttribute (AttributeName="name", Type=typeof(string))]
		public string Name {
			get;
			set;
		}

		[XmlElement(ElementName = "matcher", Namespace="http://www.calnorex.com/schema/game/matcher")]
		public MatcherDto Matcher {
			get;
			set;
		}

		/// <summary>
		/// Reuses IdDefinitionDto, so leaderboard ids have the same element shape as achievement
		/// ids.
		/// </summary>
		[XmlElement(ElementName = "id", Namespace="http://www.calnorex.com/schema/game/gaming")]
		public List<IdDefinitionDto> Ids;
	}
}
