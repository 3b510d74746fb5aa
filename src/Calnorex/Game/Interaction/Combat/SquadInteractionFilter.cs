/*
 * Matches combat squads by team and, optionally, by slot index. The factory methods set the
 * fields, and the inherited lockAll flag makes every squad fail to match.
 */
using Calnorex.Commons.Interaction;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Interaction.Combat
{
    public class SquadInteractionFilter : InteractionFilter
    {
        private UnitTeam team = UnitTeam.None;
        /// <summary>
        /// Null means any slot: TeamFilter(team) matches all squads of that team, while
        /// SquadFilter(team, 2) also needs SlotIndex 2.
        /// </summary>
        private int? slotIndex = null;

        public static InteractionFilter TeamFilter(UnitTeam team)
        {
            SquadInteractionFilter filter = new SquadInteractionFilter();
            filter.team = team;
		    return filter;
        }

        public static InteractionFilter SquadFilter(UnitTeam team, int slotIndex)
        {
            SquadInteractionFilter filter = new SquadInteractionFilter();
            filter.team = team;
            filter.slotIndex = slotIndex;
            return filter;
        }

        public bool MatchFilter(CombatSquad squad)
        {
            if (lockAll)
                return (false);

            return squad.Team == team && (!slotIndex.HasValue || squad.SlotIndex == slotIndex.Value);
        }
    }
}
