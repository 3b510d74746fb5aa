/*
 * Declares the data objects for the multiplayer config document, whose root element config lives
 * in the multiplayer schema namespace. The root holds lists of tournaments, rankings and
 * categories, plus wheel-of-fortune slots and defaults, and one battleConfig element. The
 * category, wheel and battle config types are declared here, while the tournament and ranking
 * entry types come from other namespaces. Wheel entries embed lock and reward elements from the
 * lock and tradevalue schemas. Every class only carries values and attribute-declared mappings and
 * has no logic.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Game.Settings.Parsers.Dtos.Tournaments;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Settings.Parsers.Dtos.Locks;
using Calnorex.Game.Settings.Parsers.Dtos.Rankings;

namespace Calnorex.Game.Settings.Parsers.Dtos.Arena
{
    [XmlRoot(ElementName="config", Namespace="http://www.calnorex.com/schema/game/multiplayer")]
    [XmlInclude(typeof(ArenaConfigDto))]
    public class ArenaConfigDto
    {
        /// <summary>
        /// The schemaLocation attribute sits in the XML Schema instance namespace; its initializer
        /// gives every new object the multiplayer schema path.
        /// </summary>
        [XmlAttribute(AttributeName="schemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string xsiSchemaLocation = "schema/multiplayer-config.xsd";

        [XmlArray(ElementName="tournaments", Namespace="http://www.calnorex.com/schema/game/multiplayer", IsNullable=false)]
        [XmlArrayItem(ElementName="tournament", Namespace="http://www.calnorex.com/schema/game/multiplayer")]
        public List<TournamentDefinitionDto> Tournaments;

        [XmlArray(ElementName="rankings", Namespace="http://www.calnorex.com/schema/game/multiplayer", IsNullable=false)]
        [XmlArrayItem(ElementName="ranking", Namespace="http://www.calnorex.com/schema/game/multiplayer")]
        public List<RankingDefinitionDto> Rankings;

        [XmlArray(ElementName="categories", Namespace="http://www.calnorex.com/schema/game/multiplayer", IsNullable=false)]
        [XmlArrayItem(ElementName="category", Namespace="http://www.calnorex.com/schema/game/multiplayer")]
        public List<CategoryDefinitionDto> Categories;

        /// <summary>
        /// This list and WheelDefaults share the wrapper name wheelOfFortune and are told apart
        /// only by their item names, slot here and default below.
        /// </summary>
        [XmlArray(ElementName="wheelOfFortune", Namespace="http://www.calnorex.com/schema/game/multiplayer", IsNullable=false)]
        [XmlArrayItem(ElementName="slot", Namespace="http://www.calnorex.com/schema/game/multiplayer")]
        public List<WheelSlotDefinitionDto> WheelSlots;

        [XmlArray(ElementName="wheelOfFortune", Namespace="http://www.calnorex.com/schema/game/multiplayer", IsNullable=false)]
        [XmlArrayItem(ElementName="default", Namespace="http://www.calnorex.com/schema/game/multiplayer")]
        public List<WheelDefaultDefinitionDto> WheelDefaults;

        /// <summary>
        /// A single battleConfig element, not a list.
        /// </summary>
        [XmlElement(ElementName="battleConfig", Namespace="http://www.calnorex.com/schema/game/multiplayer", IsNullable=false)]
        public ArenaDefinitionDto ArenaDefinition;
    }

    /// <summary>
    /// Holds the two int attributes of the battleConfig element.
    /// </summary>
    public class ArenaDefinitionDto
    {
        public ArenaDefinitionDto()
        {
        }

        /// <summary>
        /// Id is declared on the attribute named maxUnits.
        /// </summary>
        [XmlAttribute(AttributeName="maxUnits", Type=typeof(int))]
        public int Id { get; set; }

        [XmlAttribute(AttributeName="user-start-chance", Type=typeof(int))]
        public int UserStartChance { get; set; }
    }

    public class ArenaStateDto
    {
        public ArenaStateDto()
        {
        }
    }

    /// <summary>
    /// One category entry, read entirely from attributes: int code, level and from, and string name
    /// and type.
    /// </summary>
    public class CategoryDefinitionDto
    {
        public CategoryDefinitionDto()
        {
        }

        [XmlAttribute(AttributeName="code", Type=typeof(int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName="name", Type=typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName="type", Type=typeof(string))]
        public string Type { get; set; }

        [XmlAttribute(AttributeName="level", Type=typeof(int))]
        public int Level { get; set; }

        [XmlAttribute(AttributeName="from", Type=typeof(int))]
        public int From { get; set; }
    }

    /// <summary>
    /// A default wheel entry: an int id plus a lock element and a reward element.
    /// </summary>
    public class WheelDefaultDefinitionDto
    {
        public WheelDefaultDefinitionDto()
        {
        }

        [XmlAttribute(AttributeName="id", Type=typeof(int))]
        public int Id { get; set; }

        /// <summary>
        /// Lock and reward are declared in the lock and tradevalue schema namespaces, not the
        /// multiplayer one; WheelSlotDefinitionDto does the same.
        /// </summary>
        [XmlElement(ElementName="lock", Namespace="http://www.calnorex.com/schema/game/lock")]
        public LockDto Lock { get; set; }

        [XmlElement(ElementName="reward", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public RewardDto Reward { get; set; }
    }

    /// <summary>
    /// A wheel slot: like a default entry, with an extra int chances attribute.
    /// </summary>
    public class WheelSlotDefinitionDto
    {
        public WheelSlotDefinitionDto()
        {
        }

        [XmlAttribute(AttributeName="id", Type=typeof(int))]
        public int Id { get; set; }

        [XmlAttribute(AttributeName="chances", Type=typeof(int))]
        public int Chances { get; set; }

        [XmlElement(ElementName="lock", Namespace="http://www.calnorex.com/schema/game/lock")]
        public LockDto Lock { get; set; }

        [XmlElement(ElementName="reward", Namespace="http://www.calnorex.com/schema/game/tradevalue")]
        public RewardDto Reward { get; set; }
    }
}
