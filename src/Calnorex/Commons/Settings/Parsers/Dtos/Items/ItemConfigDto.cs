/*
 * Root object for the item document: a config element in the item schema namespace with three
 * lists. The lists hold item definitions, collision entries and storage definitions, each under
 * its own wrapper element. Collisions reuse CollisionDto from the grid DTOs, and storages use
 * StorageDefinitionDto from the stock DTOs.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Grids;
using Calnorex.Commons.Settings.Parsers.Dtos.Stocks;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Items
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.game-studio.example/schema/game/item")]
    [XmlInclude(typeof(ItemConfigDto))]
    public class ItemConfigDto
    {
        /// <summary>
        /// IsNullable is false on all three lists here, whereas both lists in AreaDefinitionDto set
        /// it to true.
        /// </summary>
        [XmlArray(ElementName = "items", Namespace = "http://www.game-studio.example/schema/game/item", IsNullable = false)]
        [XmlArrayItem(ElementName = "item", Namespace = "http://www.game-studio.example/schema/game/item")]
        public List<ItemDefinitionDto> Items;

        [XmlArray(ElementName = "collisions", Namespace = "http://www.game-studio.example/schema/game/item", IsNullable = false)]
        [XmlArrayItem(ElementName = "collision", Namespace = "http://www.game-studio.example/schema/game/item")]
        public List<CollisionDto> Collisions;

        [XmlArray(ElementName = "storages", Namespace = "http://www.game-studio.example/schema/game/item", IsNullable = false)]
        [XmlArrayItem(ElementName = "storage", Namespace = "http://www.game-studio.example/schema/game/item")]
        public List<StorageDefinitionDto> Storages;

        /// <summary>
        /// The initializer sets schema/item-config.xsd, which stays unless the field is assigned.
        /// </summary>
        [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string xsiSchemaLocation = "schema/item-config.xsd";
    }
}
