/*
 * Carries two animation names, read as plain strings from the defaultGetHitAnimation and
 * defaultDeathAnimation XML attributes; nothing is parsed or checked here.
 */
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatAnimationsDto
    {
        [XmlAttribute(AttributeName = "defaultGetHitAnimation", Type = typeof(string))]
        public string DefaultGetHitAnimation { get; set; }
 
        [XmlAttribute(AttributeName = "defaultDeathAnimation", Type = typeof(string))]
        public string DefaultDeathAnimation { get; set; }
    }
}
