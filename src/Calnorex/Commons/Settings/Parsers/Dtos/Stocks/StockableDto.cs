/*
 * Binds which storage an item goes into, and how much it weighs there.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stocks
{
    public class StockableDto
    {
        public StockableDto()
        {
            // Weight starts at 1; a weight attribute, when read, replaces it after construction.
            Weight = 1;
        }

        [XmlAttribute(AttributeName="storage", Type=typeof(string))]
        public string Storage { get; set; }

        [XmlAttribute(AttributeName="weight",Type=typeof(int))]
        public int Weight { get; set; }
    }
}
