/*
 * Describes one room read from XML. Id, prefab, position and size all stay raw strings, so whoever
 * consumes this object decides how positions and sizes are parsed.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatRoomDto
    {
        [XmlAttribute(AttributeName = "id", Type = typeof(String))]
        public string Id { get; set; }
 
        [XmlAttribute(AttributeName = "prefab", Type = typeof(String))]
        public string Prefab { get; set; }
 
        [XmlAttribute(AttributeName = "position", Type = typeof(String))]
        public string Position { get; set; }
 
        [XmlAttribute(AttributeName = "size", Type = typeof(String))]
        public string Size { get; set; }
    }
}
