/*
 * Describes one expansion by its integer code. It pairs a buyable element from the commerce schema
 * namespace with an area element from the grid schema namespace, so the AreaDefinitionDto shape
 * serves both grids and expansions.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Commerce;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Grids
{
    public class ExpansionDefinitionDto
    {
        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int Code { get; set; }

        [XmlElement(ElementName = "buyable", Namespace = "http://www.game-studio.example/schema/game/commerce")]
        public BuyableDto Buyable { get; set; }

        [XmlElement(ElementName = "area", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public AreaDefinitionDto Area { get; set; }
    }
}
