/*
 * Maps a stats lock condition. It holds optional integer values for coins, credits, energy, xp, xp
 * level, hero xp and hero xp level, with a single operator string alongside them.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Matchers.Operators;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class UserStatsUnlockConditionDto : IUnlockConditionDto
	{
	    public UserStatsUnlockConditionDto()
	    {
	        // Operator defaults to OperatorType.Ge.Name. The state-based conditions instead use
	        // the ToString() text of Lt.
	        Operator = OperatorType.Ge.Name;
	    }

		/// <summary>
		/// Each stat is a nullable int, so an attribute the element does not mention stays null and
		/// can be told apart from one set to 0.
		/// </summary>
		[XmlAttribute(AttributeName = "coins", Type = typeof(int?))]
		public int? Coins { get; set; }
		
		[XmlAttribute(AttributeName = "credits", Type = typeof(int?))]
		public int? Credits { get; set; }

		[XmlAttribute(AttributeName = "energy", Type = typeof(int?))]
		public int? Energy { get; set; }

		[XmlAttribute(AttributeName = "xp", Type = typeof(int?))]
		public int? Xp { get; set; }

		[XmlAttribute(AttributeName = "xp_level", Type = typeof(int?))]
		public int? XpLevel { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }

        /// <summary>
        /// The hero attributes use underscored names, hero_xp and hero_xp_level, matching xp_level.
        /// </summary>
        [XmlAttribute(AttributeName = "hero_xp", Type = typeof(int?))]
        public int? HeroXp { get; set; }

        [XmlAttribute(AttributeName = "hero_xp_level", Type = typeof(int?))]
        public int? HeroXpLevel { get; set; }
	}
}
