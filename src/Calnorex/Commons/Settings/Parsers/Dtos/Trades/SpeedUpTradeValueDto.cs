/*
 * Binds a speed-up trade value: a string code, a wake-up flag and a time transition string.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class SpeedUpTradeValueDto : TradeValueDto
    {
        public SpeedUpTradeValueDto()
        {
            // The code starts as "DEFAULT" when the XML gives no code attribute.
            Code = "DEFAULT";
        }

        [XmlAttribute(AttributeName = "code", Type = typeof(string))]
        public string Code { get; set; }

        /// <summary>
        /// The property is named WakeUp, but its value comes from the wakeUpTM attribute; without
        /// it the flag stays false.
        /// </summary>
        [XmlAttribute(AttributeName = "wakeUpTM", Type = typeof(bool))]
        public bool WakeUp { get; set; }

        [XmlAttribute(AttributeName = "transition", Type = typeof(string))]
        public string TimeTransition { get; set; }
    }
}
