/*
 * Matches reward chests by id. The factory makes a filter for one id, and MatchFilter rejects
 * every chest while lockAll is set; otherwise it accepts only a chest whose nullable Id equals
 * that id.
 */
using Calnorex.Commons.Interaction;

namespace Calnorex.Game.Interaction.Combat {

	public class RewardChestInteractionFilter : InteractionFilter {

		private int id;

		public static InteractionFilter RewardChestFilter(int id) {

			RewardChestInteractionFilter filter = new RewardChestInteractionFilter();
			filter.id = id;
			return filter;

		}

		public bool MatchFilter(RewardChestController chest) {

			if (lockAll)
				return false;

			return chest.Id.HasValue && chest.Id.Value == id;

		}
	}
}
