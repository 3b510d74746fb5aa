/*
 * A leveled stat with a name, a lastLevelLoop integer and a list of level elements. Each LevelDto
 * holds a level number, a required value and an optional reward.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stats
{
	public class LeveledStatDto
	{
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlElement(ElementName = "level", Namespace = Namespaces.Stat)]
        public List<LevelDto> Levels;

        /// <summary>
        /// LastLevelLoop is 0 when the attribute is absent.
        /// </summary>
        [XmlAttribute(AttributeName = "lastLevelLoop", Type = typeof(int))]
        public int LastLevelLoop { get; set; }
	}

    /// <summary>
    /// Levels keep their document order in the list. Num is stored separately, so a level's list
    /// position and its number need not match.
    /// </summary>
    public class LevelDto
    {
        [XmlAttribute(AttributeName = "num", Type = typeof(int))]
        public int Num { get; set; }

        [XmlAttribute(AttributeName = "requiredValue", Type = typeof(int))]
        public int RequiredValue { get; set; }

        [XmlElement(ElementName = "reward", Namespace = Namespaces.TradeValue)]
        public RewardDto Reward { get; set; }
    }
}
