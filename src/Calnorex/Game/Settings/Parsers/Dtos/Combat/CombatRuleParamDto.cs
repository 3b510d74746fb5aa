/*
 * A single named rule parameter. Both name and value are strings, so any numeric or boolean
 * meaning has to be converted outside this class.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatRuleParamDto
    {
        [XmlAttribute(AttributeName = "name", Type = typeof(String))]
        public string Name { get; set; }
 
        [XmlAttribute(AttributeName = "value", Type = typeof(String))]
        public string Value { get; set; }
    }
}
