/*
 * Holds one weapon's data as read from upgrade stats: name, source, type, reload time, damage
 * range, projectile speed and task name, all fixed after construction.
 */
using System;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Models.Ships.Definitions
{
	public class ShipWeaponDefinition
    {
        public ShipWeaponDefinition(string name, string source, string type, float reloadTime, Tuple<int, int> damage, float speed, string task)
		{
			this.Name = name;
			this.Source = source;
			this.Type = type;
			this.ReloadTime = reloadTime;
			this.Damage = damage;
			this.Speed = speed;
			this.Task = task;
		}

		
        public string Source { get; private set; }
        public string Type { get; private set; }
        public float ReloadTime { get; private set; }
        /// <summary>
        /// Ordered (min, max) from ShipViewUpgradeDefinition.TryGetRange; null when the weapon has
        /// no damage entry.
        /// </summary>
        public Tuple<int, int> Damage { get; private set; }
        public float Speed { get; private set; }
        public string Task { get; private set; }
		public string Name { get; private set; }
	
		
      
    }
}
