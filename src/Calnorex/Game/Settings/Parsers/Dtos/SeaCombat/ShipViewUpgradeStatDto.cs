/*
 * One name and value pair from an upgrade's stats; the value stays a string whatever it holds.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
    public class ShipViewUpgradeStatDto
    {
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "value", Type = typeof(string))]
        public string Value { get; set; }
    }
}
