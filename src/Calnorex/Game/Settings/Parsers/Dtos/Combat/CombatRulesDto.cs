/*
 * One combatRules entry: an id, an include string, a maxSquads limit, forbidden tags as one
 * unparsed string, and separate lists of win and lose condition groups. Both lists use
 * conditionsGroup as the item name, so only the wrapper element, winConditions or loseConditions,
 * decides which list a group joins.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatRulesDto
    {
        [XmlAttribute(AttributeName = "id", Type = typeof(string))]
        public string Id { get; set; }
 
        [XmlAttribute(AttributeName = "include", Type = typeof(string))]
        public string Include { get; set; }
 
        [XmlAttribute(AttributeName = "maxSquads", Type = typeof(int))]
        public int MaxSquads { get; set; }
 
        /// <summary>
        /// The XML attribute is spelled forbidenTags, and this name binds the property, so renaming
        /// it without changing the XML stops the value from mapping.
        /// </summary>
        [XmlAttribute(AttributeName = "forbidenTags", Type = typeof(string))]
        public string ForbidenTags { get; set; }
 
        [XmlArray(ElementName = "winConditions", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "conditionsGroup", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<CombatRuleConditionsGroupDto> WinConditions;
 
        [XmlArray(ElementName = "loseConditions", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        [XmlArrayItem(ElementName = "conditionsGroup", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<CombatRuleConditionsGroupDto> LoseConditions;
    }
}
