/*
 * One rule condition: the class attribute names the condition kind as a string, and each repeated
 * parameter element adds one name/value pair to Parameters.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatRuleConditionDto
    {
        [XmlAttribute(AttributeName = "class", Type = typeof(String))]
        public string Class { get; set; }
 
        [XmlElement(ElementName = "parameter", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(CombatRuleParamDto))]
        public List<CombatRuleParamDto> Parameters;
    }
}
