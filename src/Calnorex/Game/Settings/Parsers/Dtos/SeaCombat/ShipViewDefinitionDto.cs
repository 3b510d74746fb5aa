/*
 * One ship's view definition: its integer code, its rudder distance, the name of its initial
 * upgrade, and its upgrades list read from the upgrades wrapper.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
    public class ShipViewDefinitionDto
    {
        [XmlArray(ElementName = "upgrades", Namespace = "http://www.calnorex.com/schema/game/seacombat", IsNullable = false)]
        [XmlArrayItem(ElementName = "upgrade", Namespace = "http://www.calnorex.com/schema/game/seacombat")]
        public List<ShipViewUpgradeDto> Upgrades;

        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int Code { get; set; }

        [XmlAttribute(AttributeName = "rudderDistance", Type = typeof(float))]
        public float RudderDistance { get; set; }

        /// <summary>
        /// InitialUpgrade is a plain string; nothing here checks that it matches an entry in
        /// Upgrades.
        /// </summary>
        [XmlAttribute(AttributeName = "initialUpgrade", Type = typeof(string))]
        public string InitialUpgrade { get; set; }
    }
}
