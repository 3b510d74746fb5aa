/*
 * Binds user stat changes: optional xp, coins, credits, energy and hero xp, and an optional
 * function element.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class UserStatTradeValueDto : TradeValueDto
    {
        /// <summary>
        /// Each stat is an int?, so a stat missing from the XML stays null and can be told apart
        /// from an explicit 0.
        /// </summary>
        [XmlAttribute(AttributeName="xp",Type=typeof(int?))]
        public int? Xp { get; set; }

        [XmlAttribute(AttributeName = "coins", Type = typeof(int?))]
        public int? Coins { get; set; }

        [XmlAttribute(AttributeName = "credits", Type = typeof(int?))]
        public int? Credits { get; set; }

        [XmlAttribute(AttributeName = "energy", Type = typeof(int?))]
        public int? Energy { get; set; }
        
        [XmlElement(ElementName = "function", Namespace="http://www.calnorex.com/schema/game/function")]
        public FunctionDto Function { get; set; }

        /// <summary>
        /// Read from the hero_xp attribute, the only one here named with an underscore.
        /// </summary>
        [XmlAttribute(AttributeName = "hero_xp", Type = typeof(int?))]
        public int? HeroXp { get; set; }
    }
}
