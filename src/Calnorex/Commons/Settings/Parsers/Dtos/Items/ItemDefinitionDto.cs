/*
 * Defines one item by its integer code and name, with an optional child element for each feature
 * it has. The features are tags, links, buying and selling, stock and consumption, a lock, states,
 * grid placement, racking, timed spawning, a depot, extra attributes, resource production, a
 * combat state and a rarity. Each feature element names its own schema namespace. A feature
 * property that nothing assigns stays null, and OnlyForDevelopment stays false.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Attributes;
using Calnorex.Commons.Settings.Parsers.Dtos.Commerce;
using Calnorex.Commons.Settings.Parsers.Dtos.Depots;
using Calnorex.Commons.Settings.Parsers.Dtos.Links;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Commons.Settings.Parsers.Dtos.Producers;
using Calnorex.Commons.Settings.Parsers.Dtos.Racks;
using Calnorex.Commons.Settings.Parsers.Dtos.States;
using Calnorex.Commons.Settings.Parsers.Dtos.Stocks;
using Calnorex.Commons.Settings.Parsers.Dtos.Timers;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Game.Settings.Parsers.Dtos.Arena;
using Calnorex.Game.Settings.Parsers.Dtos.Rarities;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Items
{
    public class ItemDefinitionDto
    {
        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }
        
        /// <summary>
        /// Tags arrive as one unsplit string inside TaggableDto.
        /// </summary>
        [XmlElement(ElementName = "taggable", Namespace = "http://www.game-studio.example/schema/game/tag")]
        public TaggableDto Taggable { get; set; }

        [XmlElement(ElementName = "linkable", Namespace = "http://www.game-studio.example/schema/game/link")]
        public LinkableDto Linkable { get; set; }

        [XmlElement(ElementName = "buyable", Namespace = "http://www.game-studio.example/schema/game/commerce")]
        public BuyableDto Buyable { get; set; }

        [XmlElement(ElementName = "sellable", Namespace = "http://www.game-studio.example/schema/game/commerce")]
        public SellableDto Sellable { get; set; }

        [XmlElement(ElementName = "stockable", Namespace = "http://www.game-studio.example/schema/game/stock")]
        public StockableDto Stockable { get; set; }

        [XmlElement(ElementName = "consumable", Namespace = "http://www.game-studio.example/schema/game/stock")]
        public ConsumableDto Consumable { get; set; }

        /// <summary>
        /// The lock is a LockDto, which inherits its unlock conditions from
        /// MultipleUnlockConditionDto and can carry its own buyable price.
        /// </summary>
        [XmlElement(ElementName = "lock", Namespace = "http://www.game-studio.example/schema/game/lock")]
        public LockDto Lock { get; set; }

        /// <summary>
        /// The stateful element wraps the state children; States is a public field, while
        /// Attributes below is a property.
        /// </summary>
        [XmlArray(ElementName = "stateful", Namespace = "http://www.game-studio.example/schema/game/stateful")]
        [XmlArrayItem(ElementName = "state", Namespace = "http://www.game-studio.example/schema/game/stateful")]
        public System.Collections.Generic.List<StateDto> States;

        /// <summary>
        /// When a placeable object is created, the PlaceableDto constructor gives it Moveable and
        /// Rotatable true and Multiplace false before any value is assigned.
        /// </summary>
        [XmlElement(ElementName = "placeable", Namespace = "http://www.game-studio.example/schema/game/grid")]
        public PlaceableDto Placeable { get; set; }

        [XmlElement(ElementName = "rackable", Namespace = "http://www.game-studio.example/schema/game/rack")]
        public RackableDto Rackable { get; set; }

        [XmlElement(ElementName = "timeSpawnable", Namespace = "http://www.game-studio.example/schema/game/timer")]
        public TimeSpawnableDto TimeSpawnable { get; set; }

        [XmlElement(ElementName = "depot", Namespace = "http://www.game-studio.example/schema/game/depot")]
        public DepotDto Depot { get; set; }

        /// <summary>
        /// Unlike the other children, neither the attributes wrapper nor its attr items name a
        /// namespace.
        /// </summary>
        [XmlArray(ElementName = "attributes")]
        [XmlArrayItem(ElementName = "attr")]
        public System.Collections.Generic.List<AttributeDefinitionDto> Attributes { get; set; }
        
        [XmlAttribute(AttributeName = "onlyForDevelopment", Type = typeof(bool))]
        public bool OnlyForDevelopment { get; set;}
        
        /// <summary>
        /// The element is resourceProducer, while the property is named Producer.
        /// </summary>
        [XmlElement(ElementName = "resourceProducer", Namespace = "http://www.game-studio.example/schema/game/resource")]
        public ProducerDto Producer { get; set; }
		
        /// <summary>
        /// The element is combatState, while the property is ArenaState of type ArenaStateDto from
        /// the game-level DTOs.
        /// </summary>
        [XmlElement(ElementName = "combatState", Namespace = "http://www.game-studio.example/schema/game/combatState")]
        public ArenaStateDto ArenaState { get; set; }

        /// <summary>
        /// Like ArenaStateDto, RarityDto comes from the game-level DTOs rather than the commons
        /// ones.
        /// </summary>
        [XmlElement(ElementName = "rarity", Namespace = "http://www.game-studio.example/schema/game/co")]
        public RarityDto Rarity { get; set; }
    }
}
