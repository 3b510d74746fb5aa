/*
 * Entries for one user level, numbered by the num attribute, each entry giving a unit code and its
 * level.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Units
{
    public class UserLevelDto
    {
        [XmlAttribute(AttributeName  = "num", Type = typeof(int))]
        public int UserLevel { get; set; }

        [XmlElement(ElementName = "entry", Type = typeof(UnitLevelEntryDto))]
        public List<UnitLevelEntryDto> Entries;
    }
}
