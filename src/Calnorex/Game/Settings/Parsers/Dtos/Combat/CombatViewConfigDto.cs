/*
 * Root object for the combat view document. It shares the config root element and namespace with
 * CombatConfigDto. It gathers animations, status types, statuses, units, spells, equipments,
 * weathers and relation types. Spells, equipments and weathers use the same wrapper and item names
 * as in CombatConfigDto but hold view definition types, so the same XML shape maps to different
 * classes depending on which root type the document is read into.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.game-schema.example/schema/game/combat")]
    [XmlInclude(typeof(CombatViewConfigDto))]
    public class CombatViewConfigDto
    {
        /// <summary>
        /// animations declares no Namespace, unlike the other members of this class.
        /// </summary>
        [XmlElement(ElementName = "animations", Type = typeof(CombatAnimationsDto))]
        public CombatAnimationsDto Animations;
 
        [XmlArray(ElementName = "statusTypes", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "statusType", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<StatusTypeViewDto> StatusTypes;
 
        [XmlArray(ElementName = "statuses", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "status", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<StatusViewDto> Statuses;
 
        /// <summary>
        /// units maps to one UnitViewDefinitionsDto object here, while CombatConfigDto reads an
        /// element of the same name as a wrapped list of UnitDefinitionDto.
        /// </summary>
        [XmlElement(ElementName = "units", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(UnitViewDefinitionsDto))]
        public UnitViewDefinitionsDto Units;
 
        [XmlArray(ElementName = "spells", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "spell", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<SpellViewDefinitionDto> Spells;
 
        [XmlArray(ElementName = "equipments", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "equipment", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<EquipmentViewDefinitionDto> Equipments;
 
        [XmlArray(ElementName = "weathers", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "weather", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<WeatherViewDefinitionDto> Weathers;
 
        [XmlElement(ElementName = "relationTypes", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(CombatViewRelationTypesDto))]
        public CombatViewRelationTypesDto RelationTypes;
    }
}
