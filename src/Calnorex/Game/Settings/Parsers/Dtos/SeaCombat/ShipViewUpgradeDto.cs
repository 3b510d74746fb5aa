/*
 * One named upgrade of a ship, with an optional code and the stat elements listed directly under
 * it.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
    public class ShipViewUpgradeDto
    {
        public ShipViewUpgradeDto()
        {
            Code = null;
        }

        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name { get; set; }

        /// <summary>
        /// Code is nullable and starts null, so an upgrade with no code set stays distinct from one
        /// with code 0.
        /// </summary>
        [XmlAttribute(AttributeName = "code", Type = typeof(int))]
        public int? Code { get; set; }

        [XmlElement(ElementName = "stat", Namespace = "http://www.calnorex.com/schema/game/seacombat")]
        public List<ShipViewUpgradeStatDto> Upgrades;
    }
}
