/*
 * Groups camera nodes: each repeated node element in the combat namespace becomes one
 * CombatCameraNodeDto in Nodes, and defaultCenters is kept beside them as one unparsed string.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatCameraNodesDto
    {
        [XmlAttribute(AttributeName = "defaultCenters", Type = typeof(string))]
        public string DefaultCenters { get; set; }
 
        [XmlElement(ElementName = "node", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<CombatCameraNodeDto> Nodes;
    }
}
