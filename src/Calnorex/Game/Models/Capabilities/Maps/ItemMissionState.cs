#region

using System;
using System.Collections.Generic;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Maps.Definitions;

#endregion

namespace Calnorex.Game.Models.Capabilities.Maps
{
    /// <summary>
    /// The battle of one mission: the army sent, the seed of the enemy's army, and how the battle
    /// stands ("enemyArmySeed" and "battleState" in the item's info).
    /// </summary>
    public class ItemMissionState : IMissionState
    {
        public ItemMissionState(MissionDefinition definition, Dictionary<string, object> info)
        {
            Definition = definition;
            object value;
            if (info != null && info.TryGetValue("enemyArmySeed", out value) && value != null)
            {
                EnemyArmySeed = Convert.ToInt32(value);
            }
            if (info != null && info.TryGetValue("battleState", out value))
            {
                BattleState = value as string;
            }
        }

        public string Name
        {
            get { return "missionState"; }
        }

        public MissionDefinition Definition { get; private set; }

        public UserArmy UserArmy { get; set; }

        public int? EnemyArmySeed { get; set; }

        public string BattleState { get; set; }
    }
}
