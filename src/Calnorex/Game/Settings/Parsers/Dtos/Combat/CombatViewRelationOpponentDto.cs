/*
 * One relation entry: an opponent name and a float? distance, so an entry with no distance can be
 * told apart from one with a zero distance.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatViewRelationOpponentDto
    {
        [XmlAttribute(AttributeName = "opponent", Type = typeof(string))]
        public string Opponent { get; set; }
 
        [XmlAttribute(AttributeName = "distance", Type = typeof(float?))]
        public float? Distance { get; set; }
    }
}
