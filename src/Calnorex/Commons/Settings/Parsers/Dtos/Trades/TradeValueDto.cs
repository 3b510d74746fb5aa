/*
 * Abstract base of every trade value here: a category string and an optional lock element from the
 * lock namespace.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    /// <summary>
    /// Implements ITradeValueDto, so each subclass can be handled through that interface as well as
    /// this base.
    /// </summary>
    public abstract class TradeValueDto : ITradeValueDto
    {
        [XmlAttribute(AttributeName = "category", Type = typeof (string))]
        public string Category { get; set; }

        [XmlElement(ElementName = "lock", Namespace = "http://www.calnorex.com/schema/game/lock")]
        public LockDto Lock { get; set; }
    }
}
