/*
 * Binds an unlock trade value as the integer id of the lock it releases.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class UnlockTradeValueDto : TradeValueDto
    {
        [XmlAttribute(AttributeName = "lockId", Type = typeof(int))]
        public int LockId { get; set; }
    }
}
