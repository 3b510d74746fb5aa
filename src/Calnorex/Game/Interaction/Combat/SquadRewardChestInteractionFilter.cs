/*
 * Matches a reward chest whose Id equals the id given to RewardChestFilter, and matches nothing
 * while the inherited lockAll flag is set.
 */
using Calnorex.Commons.Interaction;

namespace Calnorex.Game.Interaction.Combat
{
    public class SquadRewardChestInteractionFilter : InteractionFilter
    {
        private int id;

        public static InteractionFilter RewardChestFilter(int id)
        {
            SquadRewardChestInteractionFilter filter = new SquadRewardChestInteractionFilter();
            filter.id = id;
		    return filter;
        }

        public bool MatchFilter(SquadRewardChestController chest)
        {
            if (lockAll)
                return (false);

            return chest.Id != null && chest.Id == id;
        }
    }
}
