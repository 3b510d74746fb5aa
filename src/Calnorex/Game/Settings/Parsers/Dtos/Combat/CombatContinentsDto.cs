/*
 * Wraps the continent list: each repeated continent element becomes one CombatContinentDto, and a
 * lockedIconName attribute appears at this level as well as on each entry.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatContinentsDto
    {
        [XmlAttribute(AttributeName = "lockedIconName", Type = typeof(string))]
        public string LockedIconName { get; set; }
 
        [XmlElement(ElementName = "continent", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<CombatContinentDto> Continents;
    }
}
