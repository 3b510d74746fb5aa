/*
 * Holds one group of conditions; each repeated condition element in the combat namespace becomes
 * one CombatRuleConditionDto in Conditions.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatRuleConditionsGroupDto
    {
        [XmlElement(ElementName = "condition", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(CombatRuleConditionDto))]
        public List<CombatRuleConditionDto> Conditions;
    }
}
