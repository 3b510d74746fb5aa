/*
 * Binds one row of a speed-up table: two integer attributes, from and value, plus the cost for
 * that row.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Timers
{
    public class SpeedUpEntryDto
    {
        [XmlAttribute(AttributeName = "from", Type = typeof (int))]
        public int From { get; set; }

        [XmlAttribute(AttributeName = "value", Type = typeof (int))]
        public int Value { get; set; }

        /// <summary>
        /// The cost brings the full trade-value lists of CostDto, including speed-up and
        /// buyable-stock values.
        /// </summary>
        [XmlElement(ElementName = "cost", Namespace = "http://www.calnorex.com/schema/game/tradevalue")]
        public CostDto Cost { get; set; }
    }
}
