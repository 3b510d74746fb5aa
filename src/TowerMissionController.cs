using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Game.Models.Cards;

/// <summary>
/// A tower: the main mission of its territory. Once the player holds it the enemy comes for it;
/// while it is under attack a tap asks the player to defend it (a combat) or to pay the attack
/// off.
/// </summary>
public class TowerMissionController : MissionController
{
	protected override ICard CreateCard()
	{
		List<ItemInfo> costs = GetCosts();
		return MissionCard.CreateTowerCard(mission, costs.ToArray(), GetMissingCosts(costs), GetRewards());
	}

	public override void OnEnter()
	{
		if (!MapFacade.IsTowerUnderAttack(mission.Code))
		{
			base.OnEnter();
			return;
		}
		List<ItemInfo> costs = GetCosts();
		DefendTowerCard card = DefendTowerCard.Create(mission, MapFacade.GetExpectedEnemyArmy(mission.Code), MapFacade.GetTowerRemainingSeconds(mission.Code),
			costs.ToArray(), GetMissingCosts(costs), MapFacade.GetAmbushCostInfos(mission.Code).ToArray());
		DefendTowerPopup popup = PopupManager.Create<DefendTowerPopup>("Map/DefendTowerPopup");
		popup.SetData(card);
		popup.OnDefendTower = delegate { Fight(); };
		popup.OnSkipTowerBattle = delegate { MapFacade.TryBuyMission(mission.Code); };
		PopupManager.Show(popup);
	}
}
