/*
 * Describes one ship model: a code, a rudder distance, and its named upgrades, with one upgrade
 * chosen as the starting one. Callers get an upgrade by name or, with no argument, the initial
 * upgrade.
 */
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;
using UnityEngine;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Ships.Definitions
{
	public class ShipViewDefinition
	{

		public ShipViewDefinition(int code, float rudderDistance, string initialUpgrade, Dictionary<string, ShipViewUpgradeDefinition> upgrades)
		{
			this.Code = code;
			this.RudderDistance = rudderDistance;
			this.InitialUpgrade = initialUpgrade;
			// The caller's dictionary is stored as is, so later changes to it show up through this
			// definition.
			this.Upgrades = upgrades;
		}



		public int Code { get; private set; }
		public float RudderDistance { get; private set; }
		public string InitialUpgrade { get; private set; }
		
		

		public Dictionary<string, ShipViewUpgradeDefinition> Upgrades;
		
		public ShipViewUpgradeDefinition GetUpgrade(string name)
		{
			// The indexer throws KeyNotFoundException when the name is not in Upgrades.
			return Upgrades[name];
		}
		
		public ShipViewUpgradeDefinition GetUpgrade()
		{
			// InitialUpgrade must be one of the keys in Upgrades, otherwise this lookup throws.
			return GetUpgrade(this.InitialUpgrade);
		}
		
		public int GetMinDamage(int level)
		{
			return 333;
		}
		
		public int GetMaxDamage(int level)
		{
			return 666;
		}

		
      
    }
}
