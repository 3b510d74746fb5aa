/*
 * Unit info card for a locked card. On each Refresh it shows LockInfo only for a DojoCard and
 * combatInfo only for a CombatSquadCard, and hides both for any other card.
 */
using Commons.Game.Models.Cards;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Models;
using Calnorex.Game.Characters.Factory;

public class LockedCardView : UnitInfoCardView
{
	public override void Refresh()
	{
		base.Refresh();
		SetLockType();
	}

	private void SetLockType()
	{
		FrontFace.GetGameObjectByName("LockInfo").SetActive(Card is DojoCard);
		FrontFace.GetGameObjectByName("combatInfo").SetActive(Card is CombatSquadCard);
	}
}
