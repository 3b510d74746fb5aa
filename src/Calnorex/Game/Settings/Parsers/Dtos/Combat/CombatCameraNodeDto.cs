/*
 * Describes one camera node read from XML. Name, position and rotation stay raw strings, so any
 * conversion to coordinates happens outside this class, while fov is a float? and can hold no
 * value apart from zero.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatCameraNodeDto
    {
        [XmlAttribute(AttributeName = "name", Type = typeof(String))]
        public string Name { get; set; }
 
        [XmlAttribute(AttributeName = "position", Type = typeof(String))]
        public string Position { get; set; }
 
        [XmlAttribute(AttributeName = "rotation", Type = typeof(String))]
        public string Rotation { get; set; }
 
        [XmlAttribute(AttributeName = "fov", Type = typeof(float?))]
        public float? FOV { get; set; }
    }
}
