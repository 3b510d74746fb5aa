/*
 * Root object for a document that gathers rooms, custom combats, continents, camera nodes and
 * terrains. Its root is the config element in the combat namespace, the same as CombatConfigDto
 * and CombatViewConfigDto. The root element alone therefore cannot tell which of the three types a
 * file belongs to.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    [XmlRoot(ElementName = "config", Namespace = "http://www.game-schema.example/schema/game/combat")]
    [XmlInclude(typeof(CombatTerrainsViewConfigDto))]
    public class CombatTerrainsViewConfigDto
    {
        [XmlElement(ElementName = "rooms", Type = typeof(CombatRoomsDto))]
        public CombatRoomsDto Rooms;
 
        [XmlArrayItem(ElementName = "customCombat", Namespace = "http://www.game-schema.example/schema/game/combat")]
        [XmlArray(ElementName = "customCombats", Namespace = "http://www.game-schema.example/schema/game/combat", IsNullable = false)]
        public List<CustomCombatDto> CustomCombats;
 
        [XmlElement(ElementName = "continents", Type = typeof(CombatContinentsDto))]
        public CombatContinentsDto Continents;
 
        [XmlElement(ElementName = "cameraNodes", Type = typeof(CombatCameraNodesDto))]
        public CombatCameraNodesDto CameraNodes;
 
        [XmlElement(ElementName = "terrains", Type = typeof(CombatTerrainsDto))]
        public CombatTerrainsDto Terrains;
    }
}
