/*
 * Root object for the initial items document. It is a config element whose grid, rack and stock
 * wrapper elements each hold a list of starting items, entered as gridItem, rackItem and stockItem
 * children respectively. Grid entries reuse InitialGridItemDto from the grid DTOs, while rack and
 * stock entries use the rack and stock DTO types.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Grids;
using Calnorex.Commons.Settings.Parsers.Dtos.Racks;
using Calnorex.Commons.Settings.Parsers.Dtos.Stocks;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Items
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.game-studio.example/schema/game/initialitems")]
    [XmlInclude(typeof(InitialItemConfigDto))]
    public class InitialItemConfigDto
    {
        /// <summary>
        /// The wrapper element names the initial items namespace, but the gridItem item name gives
        /// no namespace argument; the rack and stock lists below follow the same pattern.
        /// </summary>
        [XmlArray(ElementName = "grid", Namespace = "http://www.game-studio.example/schema/game/initialitems")]
        [XmlArrayItem(ElementName = "gridItem")]
        public List<InitialGridItemDto> InitialGridItems;

        [XmlArray(ElementName = "rack", Namespace = "http://www.game-studio.example/schema/game/initialitems")]
        [XmlArrayItem(ElementName = "rackItem")]
        public List<InitialRackItemDto> InitialRackItems;

        [XmlArray(ElementName = "stock", Namespace = "http://www.game-studio.example/schema/game/initialitems")]
        [XmlArrayItem(ElementName = "stockItem")]
        public List<InitialStockItemDto> InitialStockItems;

        /// <summary>
        /// The initializer sets schema/initial-items-config.xsd, which stays unless the field is
        /// assigned.
        /// </summary>
        [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string xsiSchemaLocation = "schema/initial-items-config.xsd";
    }
}
