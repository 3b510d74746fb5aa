/*
 * Plain holder for a ship's resolved stats: health, speeds, shield, collision damage range, AI
 * class and behaviours, weapons and anchor states. Its members match those that
 * ShipViewUpgradeDefinition reads from its stats, so one can be filled from the other's getters.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;
using UnityEngine;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Ships.Definitions
{
	public class ShipViewStatsDefinition
	{
		
		public ShipViewStatsDefinition(float hp, float linearSpeed, float rotationalSpeed, float shieldProtection, Tuple<int, int> collisionDamage, string ai, string aiBehaviours, 
                                       List<ShipWeaponDefinition> weapons, Dictionary<string, bool> anchorStates)
		{
			this.Hp = hp;
			this.LinearSpeed = linearSpeed;
			this.RotationalSpeed = rotationalSpeed;
			this.ShieldProtection = shieldProtection;
            // The tuple holds (min, max), as built by TryGetRange; it can be null when no range
            // was configured.
            this.CollisionDamage = collisionDamage;
			this.AI = ai;
			this.AIBehaviours = aiBehaviours;
			this.Weapons = weapons;
			// Keyed by anchor name; the bool holds that anchor's state, and the dictionary is
			// stored as passed in.
			this.AnchorStates = anchorStates;
			
		}
		
		public float Hp { get; private set; }
		public float LinearSpeed { get; private set; }
		public float RotationalSpeed { get; private set; }
		public float ShieldProtection { get; private set; }
        public Tuple<int, int> CollisionDamage { get; private set;}
		public string AI { get; private set; }
		public string AIBehaviours { get; private set; }
        public List<ShipWeaponDefinition> Weapons { get; private set; }
        public Dictionary<string, bool> AnchorStates { get; private set; }


      
    }
}
