/*
 * Groups rooms under shared attributes: a prefabsPath plus defaultPosition and defaultSize strings
 * sit beside the list, and each repeated room element becomes one CombatRoomDto with its own
 * position and size strings.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatRoomsDto
    {
        [XmlAttribute(AttributeName = "prefabsPath", Type = typeof(string))]
        public string PrefabsPath { get; set; }
 
        [XmlAttribute(AttributeName = "defaultPosition", Type = typeof(string))]
        public string DefaultPosition { get; set; }
 
        [XmlAttribute(AttributeName = "defaultSize", Type = typeof(string))]
        public string DefaultSize { get; set; }
 
        [XmlElement(ElementName = "room", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<CombatRoomDto> Rooms;
    }
}
