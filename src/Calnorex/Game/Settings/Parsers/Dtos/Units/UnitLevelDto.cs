/*
 * A named unit level setting with a default value and per-user-level entries listed as level
 * elements.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Units
{
    public class UnitLevelDto
    {
        /// <summary>
        /// Code is read from the name attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Code { get; set; }

        [XmlAttribute(AttributeName = "default-value", Type = typeof(int))]
        public int DefaultValue { get; set; }

        [XmlElement(ElementName = "level", Type = typeof(UserLevelDto))]
        public List<UserLevelDto> Levels;
    }
}
