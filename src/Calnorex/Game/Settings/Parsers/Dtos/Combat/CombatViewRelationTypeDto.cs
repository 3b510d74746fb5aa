/*
 * A named relation type. Each repeated relation element in the combat namespace becomes one
 * CombatViewRelationOpponentDto in the OpponentRelation list.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatViewRelationTypeDto
    {
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }
 
        [XmlElement(ElementName = "relation", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(CombatViewRelationOpponentDto))]
        public List<CombatViewRelationOpponentDto> OpponentRelation;
    }
}
