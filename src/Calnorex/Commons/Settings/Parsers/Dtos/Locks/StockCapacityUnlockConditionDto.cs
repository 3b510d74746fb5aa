/*
 * Maps a hasCapacity lock condition. Its "condition" attribute is read, unparsed, into the
 * Quantities string.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class StockCapacityUnlockConditionDto : IUnlockConditionDto
	{
        [XmlAttribute(AttributeName = "condition", Type = typeof(string))]
        public string Quantities { get; set; }
	}
}
