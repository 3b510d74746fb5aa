/*
 * Maps a rackedItem lock condition to item codes, a single tag, a quantity, an operator string,
 * and an optional function element from the function namespace.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class RackedItemUnlockConditionDto : IUnlockConditionDto
	{
        [XmlAttribute(AttributeName = "codes", Type = typeof(string))]
        public string Codes { get; set; }
        
        /// <summary>
        /// Unlike the placed-item condition, this reads a singular "tag" attribute, so a "tags"
        /// attribute is not mapped here.
        /// </summary>
        [XmlAttribute(AttributeName = "tag", Type = typeof(string))]
        public string Tag { get; set; }
        
        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

        /// <summary>
        /// There is no constructor default, so Operator stays null and Quantity stays 0 when their
        /// attributes are absent.
        /// </summary>
        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }
        
        [XmlElement(ElementName = "function", Namespace = Namespaces.Function)]
        public FunctionDto Function { get; set; }
	}
}
