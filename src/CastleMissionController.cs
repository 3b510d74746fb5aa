using System.Collections.Generic;
using UnityEngine;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Maps;

/// <summary>
/// A castle: the main mission of its territory, drawn larger than the camps around it, whose
/// card shows the castle's lord (the enemy unit the combat must beat).
/// </summary>
public class CastleMissionController : MissionController
{
	public override void SetState(MapSnapshot snapshot, MapVariation mapVariation)
	{
		base.SetState(snapshot, mapVariation);
		transform.localScale = Vector3.one * GetMissionScale();
	}

	public override void OnEnter()
	{
		if (Owned)
		{
			base.OnEnter();
			return;
		}
		List<Calnorex.Commons.Facades.Items.ItemInfo> costs = GetCosts();
		ShowMissionPopup<Mission3DPopup>("Combat/Mission3DPopup",
			MissionUpgradeCard.CreateCastleCard(mission, GetLordCode(), costs.ToArray(), GetMissingCosts(costs), MissionUpgradeCard.MissionType.Castle));
	}

	protected virtual float GetMissionScale()
	{
		return 1.5f;
	}

	protected override Dictionary<string, object> GetReplaceObjectTooltip()
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("messageId", "CastleNotAvailable");
		args.Add("type", "Map");
		return args;
	}
}
