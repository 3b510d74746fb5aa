/*
 * Root object for the combat data document, mapped to the config element in the combat namespace.
 * Most sections are wrapped lists: an outer element such as skillTypes holds repeated item
 * elements such as skillType, all in the same namespace. Each list becomes a List of the matching
 * definition DTO. ModifierTypes is the one section read as a single nested object. No field has an
 * initializer, so a newly constructed instance has every section null, and code reading a section
 * should allow for that.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.game-schema.example/schema/game/combat")]
    [XmlInclude(typeof(CombatConfigDto))]
    public class CombatConfigDto
    {
        [XmlArray(ElementName = "skillTypes", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "skillType", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<SkillTypeDto> SkillTypes;
 
        [XmlArray(ElementName = "units", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "unit", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<UnitDefinitionDto> Units;
 
        [XmlArray(ElementName = "spells", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "spell", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<SpellDefinitionDto> Spells;
 
        [XmlArray(ElementName = "equipments", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "equipment", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<EquipmentDefinitionDto> Equipments;
 
        [XmlArray(ElementName = "weathers", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "weather", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<WeatherDefinitionDto> Weathers;
 
        /// <summary>
        /// The wrapper is rules but each item is combatRules, so an XML item named rule would not
        /// map to this list.
        /// </summary>
        [XmlArray(ElementName = "rules", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "combatRules", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<CombatRulesDto> Rules;
 
        /// <summary>
        /// The element is named types while the field is ModifierTypes, and it maps to one
        /// ModifierTypesDto object rather than to a list.
        /// </summary>
        [XmlElement(ElementName = "types", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(ModifierTypesDto))]
        public ModifierTypesDto ModifierTypes;
    }
}
