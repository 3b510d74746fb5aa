/*
 * Container for a terrain's waves. Its string attributes cover unit placeholders, room
 * presentation tasks, rooms and room exits, some with last or boss variants. Each repeated wave
 * element becomes one CombatTerrainWaveDto. Because rooms, roomExits and unitsPlaceholders exist
 * both here and on each wave, both levels can carry a value, and this class does no merging
 * between them.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatTerrainWavesDto
    {
        [XmlAttribute(AttributeName = "unitsPlaceholders", Type = typeof(string))]
        public string UnitsPlaceholders { get; set; }
 
        [XmlAttribute(AttributeName = "bossUnitsPlaceholders", Type = typeof(string))]
        public string BossUnitsPlaceholders { get; set; }
 
        [XmlAttribute(AttributeName = "roomPresentationTask", Type = typeof(String))]
        public string RoomPresentationTask { get; set; }
 
        [XmlAttribute(AttributeName = "bossRoomPresentationTask", Type = typeof(String))]
        public string BossRoomPresentationTask { get; set; }
 
        [XmlAttribute(AttributeName = "rooms", Type = typeof(string))]
        public string Rooms { get; set; }
 
        [XmlAttribute(AttributeName = "roomExits", Type = typeof(string))]
        public string RoomExits { get; set; }
 
        [XmlAttribute(AttributeName = "lastRooms", Type = typeof(string))]
        public string LastRooms { get; set; }
 
        [XmlAttribute(AttributeName = "lastRoomExits", Type = typeof(string))]
        public string LastRoomExits { get; set; }
 
        [XmlAttribute(AttributeName = "bossRooms", Type = typeof(string))]
        public string BossRooms { get; set; }
 
        /// <summary>
        /// Each wave's position comes from its own index attribute; this class does not sort the
        /// list or check that index values are unique.
        /// </summary>
        [XmlElement(ElementName = "wave", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<CombatTerrainWaveDto> Waves;
    }
}
