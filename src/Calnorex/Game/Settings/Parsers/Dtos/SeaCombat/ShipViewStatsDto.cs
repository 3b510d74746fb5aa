/*
 * Stats of a ship at one level: the collision damage as a string, an hp child element, an optional
 * damage_recovery child element, and the ammo entries from the ammos wrapper.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.SeaCombat
{
	public class ShipViewStatsDto
    {
        [XmlAttribute(AttributeName = "level", Type = typeof(int))]
        public int Level { get; set; }

        [XmlAttribute(AttributeName = "collisionDamage", Type = typeof(string))]
        public string CollisionDamage { get; set; }

        [XmlElement(ElementName = "hp", Namespace = "http://www.calnorex.com/schema/game/seacombat", Type = typeof(HPDto))]
        public HPDto Hp;

        /// <summary>
        /// DamageRecovery stays null when the damage_recovery element is absent, so code that reads
        /// it must check for null first.
        /// </summary>
        [XmlElement(ElementName = "damage_recovery", Namespace = "http://www.calnorex.com/schema/game/seacombat", Type = typeof(DamageRecoveryDto), IsNullable = true)]
        public DamageRecoveryDto DamageRecovery;

        [XmlArray(ElementName = "ammos", Namespace = "http://www.calnorex.com/schema/game/seacombat", IsNullable = false)]
        [XmlArrayItem(ElementName = "ammo", Namespace = "http://www.calnorex.com/schema/game/seacombat")]
        public List<AmmoViewDto> Ammos;
    }
}
