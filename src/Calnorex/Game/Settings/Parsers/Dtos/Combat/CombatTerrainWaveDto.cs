/*
 * One wave of a terrain: index is a plain int, and rooms, roomExits, presentationTask and
 * unitsPlaceholders are raw strings. The rooms, roomExits and unitsPlaceholders attribute names
 * also appear on the waves container.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatTerrainWaveDto
    {
        [XmlAttribute(AttributeName = "index", Type = typeof(int))]
        public int Index { get; set; }
 
        [XmlAttribute(AttributeName = "rooms", Type = typeof(string))]
        public string Rooms { get; set; }
 
        [XmlAttribute(AttributeName = "roomExits", Type = typeof(string))]
        public string RoomExits { get; set; }
 
        [XmlAttribute(AttributeName = "presentationTask", Type = typeof(String))]
        public string PresentationTask { get; set; }
 
        [XmlAttribute(AttributeName = "unitsPlaceholders", Type = typeof(string))]
        public string UnitsPlaceholders { get; set; }
    }
}
