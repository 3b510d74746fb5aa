/*
 * A daily-bonus stat: a name plus a list of day elements. Each DayDto pairs a day number with an
 * optional reward from the trade-value namespace.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stats
{
	public class DailyBonusStatDto
	{
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlElement(ElementName = "day", Namespace = Namespaces.Stat)]
        public List<DayDto> Days;
	}

    /// <summary>
    /// Num is read exactly as given, and nothing in this class checks that day numbers are unique
    /// or consecutive.
    /// </summary>
    public class DayDto
    {
        [XmlAttribute(AttributeName = "num", Type = typeof(int))]
        public int Num { get; set; }

        [XmlElement(ElementName = "reward", Namespace = Namespaces.TradeValue)]
        public RewardDto Reward { get; set; }
    }
}
