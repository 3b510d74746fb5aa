/*
 * Counts attacks made during a combat by mode and reports how the player fought as one "battle"
 * tracking event. AddAttack is meant to run once per attack and reads the combat manager's
 * auto-combat, acceleration and auto-target flags at that moment. TrackCombatStrategy then turns
 * the counters into percentages of the total.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Services.Tracking;
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.Combat
{
	public class CombatTracking
	{
		private ITrackingService trackingService;

		private CombatManager combatManager;
		
		private int totalAttacks;
		private int autoAttacks;
		private int accelAttacks;
		private int autoOrAccelAttacks;
		private int autoTargetAttacks;

		public CombatTracking(CombatManager combatManager)
		{
			this.combatManager = combatManager;

			totalAttacks = 0;
			autoAttacks = 0;
			accelAttacks = 0;
			autoOrAccelAttacks = 0;
			autoTargetAttacks = 0;

			trackingService = Context.Instance.GetObject<TrackingService>("trackingService");
		}

		public void AddAttack()
		{
			++totalAttacks;
			
			if (combatManager.AutoCombat)
				++autoAttacks;
			
			if (combatManager.IsCombatAccelerated)
				++accelAttacks;
			if (combatManager.AutoCombat || combatManager.IsCombatAccelerated)
				++autoOrAccelAttacks;

			if (combatManager.SquadsManager.AutoCombatTarget != null)
				++autoTargetAttacks;
		}

		public void TrackCombatStrategy()
		{
			if (combatManager.MissionData.MissionCode != null || combatManager.MultiplayerCombat)
			{
				//Battle strategy
				string type = "default";
				int auto = 0;
				// With no attacks every counter is zero, so raising the total to one only keeps
				// GetPercent from dividing by zero. The event then reports "default" with 0
				// percent.
				if (totalAttacks == 0)
					++totalAttacks;

				if (autoAttacks > 0)
				{
					if (accelAttacks > 0)
					{
						type = "auto-accel";
						auto = GetPercent(autoOrAccelAttacks);
					}
					else
					{
						type = "auto";
						auto = GetPercent(autoAttacks);
					}
				}
				else if (accelAttacks > 0)
				{
					type = "accel";
					auto = GetPercent(accelAttacks);
				}

				int target = autoAttacks > 0 ? GetPercent(autoTargetAttacks) : 0;

				trackingService.Track("battle", new Dictionary<string, object>
		        {
		            {"Type", type},
		            {"Auto", auto},
		            {"Action", "battleInteraction"},
		            {"Target", target}
				});
			}
		}

		private int GetPercent(int value)
		{
			// Rounds the share of totalAttacks to a whole percent: for example, 3 of 4 attacks
			// gives 75.
			return Mathf.RoundToInt(100f * value / totalAttacks);
		}
	}
}
