/*
 * Locked variant of the building-upgrade card, with its own prefab and the level at which the
 * upgrade unlocks.
 */
using Calnorex.Commons.Models.Views.Definitions;

public class LockedBuildingUpgradeCard : BuildingUpgradeCard
{
	public LockedBuildingUpgradeCard() : base()
	{
	}

	public override string ViewPrefab
	{
		get { return "Popups/BuildingUpgradeLockedCard"; }
	}

	public static LockedBuildingUpgradeCard CreateLocked(LockedBuildingUpgradeCard card, ViewDefinition viewDefinition, int unlockLevel, bool bigIcon = false)
	{
		// Reuses a passed card; otherwise the base Create builds a new instance.
		card = card != null ? card : BuildingUpgradeCard.Create(new LockedBuildingUpgradeCard(), viewDefinition, null, null, 0, bigIcon) as LockedBuildingUpgradeCard;
		card.IsLocked = true;
		card.UnlockLevel = unlockLevel;
		return card;
	}
}
