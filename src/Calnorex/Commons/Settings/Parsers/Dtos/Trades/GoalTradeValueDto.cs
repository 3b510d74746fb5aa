/*
 * Binds a goal trade value: an integer goal code and the action, held as a string.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class GoalTradeValueDto : TradeValueDto
    {
        [XmlAttribute(AttributeName = "code", Type=typeof(int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "action", Type = typeof (string))]
        public string Action { get; set; }
    }
}
