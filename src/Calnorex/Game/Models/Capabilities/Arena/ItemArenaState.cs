#region

using System;
using System.Collections.Generic;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Models.Armies;

#endregion

namespace Calnorex.Game.Models.Capabilities.Arena
{
    /// <summary>
    /// The arena battle of one item: the army sent, the opponent, and how the battle stands
    /// ("opponentId" and "battleState" in the item's info).
    /// </summary>
    public class ItemArenaState : IArenaState
    {
        public ItemArenaState(ArenaStateDefinition definition, Dictionary<string, object> info)
        {
            Definition = definition;
            object value;
            if (info != null && info.TryGetValue("opponentId", out value) && value != null)
            {
                OpponentId = Convert.ToInt64(value);
            }
            if (info != null && info.TryGetValue("battleState", out value))
            {
                BattleState = value as string;
            }
        }

        public string Name
        {
            get { return "arenaState"; }
        }

        public ArenaStateDefinition Definition { get; private set; }

        public UserArmy UserArmy { get; set; }

        public long? OpponentId { get; set; }

        public string BattleState { get; set; }
    }
}
