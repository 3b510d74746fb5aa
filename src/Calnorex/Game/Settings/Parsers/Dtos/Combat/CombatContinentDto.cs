/*
 * Describes one continent entry from XML attributes: a numeric code, a unit code, and two icon
 * names, one for the normal state and one for the locked state.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatContinentDto
    {
        [XmlAttribute(AttributeName = "code", Type = typeof(int?))]
        public int Code { get; set; }
 
        [XmlAttribute(AttributeName = "unitCode", Type = typeof(int))]
        public int UnitCode { get; set; }
 
        [XmlAttribute(AttributeName = "iconName", Type = typeof(string))]
        public string IconName { get; set; }
 
        [XmlAttribute(AttributeName = "lockedIconName", Type = typeof(string))]
        public string LockedIconName { get; set; }
    }
}
