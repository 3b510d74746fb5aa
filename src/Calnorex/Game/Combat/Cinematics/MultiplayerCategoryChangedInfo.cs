/*
 * Cinematic info for a multiplayer category change: the new category, the new battle points and
 * whether it was a promotion, all read by MultiplayerCategoryChanged.
 */
using Calnorex.Game.Models.Arena.Definitions;

namespace Calnorex.Game.Combat.Cinematics
{
	public class MultiplayerCategoryChangedInfo : CinematicInfo
	{
		public MultiplayerCategoryChangedInfo(CategoryDefinition newCategory, int newBattlePoints, bool promoted) : base("GamePrefabs/Cinematics/MultiplayerCategoryChanged")
		{
			NewCategory = newCategory;
			NewBattlePoints = newBattlePoints;
			Promoted = promoted;
		}
		public CategoryDefinition NewCategory { get; private set; }
		public int NewBattlePoints { get; private set; }
		public bool Promoted { get; private set; }
	}
}
