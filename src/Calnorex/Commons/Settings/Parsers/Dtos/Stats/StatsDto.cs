/*
 * Collects the stat definitions of a stats element, sorting its simple, timeBased, dailyBonus and
 * leveled children from the stat namespace into four separate lists.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stats
{
	public class StatsDto
	{
        /// <summary>
        /// Each kind has its own list, so the relative order of stats of different kinds is not
        /// kept.
        /// </summary>
        [XmlElement(ElementName = "simple", Namespace = Namespaces.Stat)]
        public List<SimpleStatDto> SimpleStats;

        [XmlElement(ElementName = "timeBased", Namespace = Namespaces.Stat)]
        public List<TimeBasedStatDto> TimeBasedStats;

        [XmlElement(ElementName = "dailyBonus", Namespace = Namespaces.Stat)]
        public List<DailyBonusStatDto> DailyBonusStats;

        [XmlElement(ElementName = "leveled", Namespace = Namespaces.Stat)]
        public List<LeveledStatDto> LeveledStats;
	}
}
