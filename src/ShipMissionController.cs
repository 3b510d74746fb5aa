using System.Collections.Generic;
using Calnorex.Game.Models.Cards;

/// <summary>
/// A mission on a sea route: fought at sea.
/// </summary>
public class ShipMissionController : MissionController
{
	protected override ICard CreateCard()
	{
		List<Calnorex.Commons.Facades.Items.ItemInfo> costs = GetCosts();
		return MissionCard.CreateShipCard(mission, costs.ToArray(), GetMissingCosts(costs), GetRewards());
	}

	protected override void EnterMission(MissionData missionData)
	{
		mapManager.GotoMission("SeaCombat", missionData);
	}
}
