/*
 * Binds an item-interaction trade value: an action, a grid code, a string of codes and a
 * probability.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class ItemInteractTradeValueDto : TradeValueDto
    {
        public ItemInteractTradeValueDto()
        {
            // GridCode starts at 1 when the gridCode attribute is absent.
            GridCode = 1;
            // Probability starts at 100 when the attribute is absent.
            Probability = 100;
        }

        [XmlAttribute(AttributeName = "action", Type = typeof (string))]
        public string Action { get; set; }

        [XmlAttribute(AttributeName = "gridCode", Type = typeof (int))]
        public int GridCode { get; set; }

        /// <summary>
        /// Codes is kept as one raw string; this binding does not split it.
        /// </summary>
        [XmlAttribute(AttributeName = "codes", Type = typeof (string))]
        public string Codes { get; set; }

        [XmlAttribute(AttributeName = "probability", Type = typeof (int))]
        public int Probability { get; set; }
    }
}
