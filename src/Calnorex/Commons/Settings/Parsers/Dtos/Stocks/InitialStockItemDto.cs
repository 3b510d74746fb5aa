/*
 * Extends the initial item binding with an integer count taken from the quantity attribute.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Stocks
{
    public class InitialStockItemDto : InitialItemDto
    {

        /// <summary>
        /// Without a quantity attribute this keeps the int default of 0.
        /// </summary>
        [XmlAttribute(AttributeName="quantity",Type=typeof(int))]
        public int Quantity { get; set; }
    }
}
