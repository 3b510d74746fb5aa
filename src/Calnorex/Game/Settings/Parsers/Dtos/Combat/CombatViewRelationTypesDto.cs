/*
 * Holds the relation types plus a defaultDistance, which is a non-nullable float at this level,
 * while each relation's own distance is a float? that may be unset.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatViewRelationTypesDto
    {
        [XmlAttribute(AttributeName = "defaultDistance", Type = typeof(float))]
        public float DefaultDistance { get; set; }
 
        [XmlElement(ElementName = "type", Namespace = "http://www.game-schema.example/schema/game/combat", Type = typeof(CombatViewRelationTypeDto))]
        public List<CombatViewRelationTypeDto> Types;
    }
}
