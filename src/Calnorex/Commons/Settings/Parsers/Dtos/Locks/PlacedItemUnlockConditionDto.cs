/*
 * Maps a placedItem lock condition. It carries item codes and tags as raw strings, a quantity, a
 * grid code, an operator string, and an optional function child element from the function
 * namespace.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	public class PlacedItemUnlockConditionDto : IUnlockConditionDto
	{
        public PlacedItemUnlockConditionDto()
        {
            // GridCode starts at -1, so an element without a gridCode attribute keeps -1, which
            // can be told apart from an explicit 0.
            GridCode = -1;
        }
        
        [XmlAttribute(AttributeName = "codes", Type = typeof(string))]
        public string Codes { get; set; }

        [XmlAttribute(AttributeName = "tags", Type = typeof(string))]
        public string Tags { get; set; }
        
        /// <summary>
        /// Quantity has no constructor default, so it stays 0 when the attribute is missing.
        /// </summary>
        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

        [XmlAttribute(AttributeName = "gridCode", Type = typeof(int))]
        public int GridCode { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }
		
        [XmlElement(ElementName = "function", Namespace = Namespaces.Function)]
        public FunctionDto Function { get; set; }
	}
}
