/*
 * Settings for the damage-recovery skill. DamageRecoverySkill reads MinHP as a normalized health
 * threshold and Duration as the time a full recovery takes.
 */
using System;
using UnityEngine;

namespace Calnorex.Game.Models.Ships.Definitions
{
	public class DamageRecoveryDefinition : IShipSkillDefinition
    {

        public DamageRecoveryDefinition(Type type, float minHP, float duration)
		{
			Type = type;
			MinHP = minHP;
			Duration = duration;
		}
		
		public float MinHP { get; private set; }
		public float Duration { get; private set; }
  
     
        public Type Type { get; private set; }
    }
}
