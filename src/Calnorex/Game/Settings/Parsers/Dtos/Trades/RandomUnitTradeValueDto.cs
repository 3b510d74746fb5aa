/*
 * Trade value extending TradeValueDto with rarities, weights and included tags, all kept as
 * strings.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Trades
{
    public class RandomUnitTradeValueDto : TradeValueDto
    {
        public RandomUnitTradeValueDto()
        {
            // Weights holds "100" unless the weights attribute sets another value.
            Weights = "100";
        }

        [XmlAttribute(AttributeName = "rarities", Type = typeof(string))]
        public string Rarities { get; set; }

        [XmlAttribute(AttributeName = "weights", Type = typeof(string))]
        public string Weights { get; set; }

        [XmlAttribute(AttributeName = "includedTags", Type = typeof(string))]
        public string Tags { get; set; }
    }
}
