/*
 * Binds a fill-storage trade value: an integer code and the name of the storage to fill.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Trades
{
    public class FillStorageTradeValueDto : TradeValueDto
    {
        [XmlAttribute(AttributeName = "code", Type = typeof (int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "storageName", Type = typeof (string))]
        public string StorageName { get; set; }
    }
}
