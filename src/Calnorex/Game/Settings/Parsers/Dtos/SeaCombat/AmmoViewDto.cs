/*
 * Describes one ammo entry listed under a ship's ammos element. Its name, source, type, task and
 * damage are strings, and its reload time and speed are floats, each taken from the attribute of
 * the same lowercase name.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
    public class AmmoViewDto
    {
        
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "source", Type = typeof(string))]
        public string Source { get; set; }

        [XmlAttribute(AttributeName = "reloadTime", Type = typeof(float))]
        public float ReloadTime { get; set; }

        /// <summary>
        /// Damage stays a string even though reload time and speed are numeric.
        /// </summary>
        [XmlAttribute(AttributeName = "damage", Type = typeof(string))]
        public string Damage { get; set; }

        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "task", Type = typeof(string))]
        public string Task { get; set; }

        [XmlAttribute(AttributeName = "speed", Type = typeof(float))]
        public float Speed { get; set; }
    }
}
