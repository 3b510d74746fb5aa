using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Settings.Units;

/// <summary>
/// A mission won for a unit: it unlocks a new unit, or raises one's level (a counter the unit
/// levels up with); its card shows the unit at the level it reaches.
/// </summary>
public class LevelUpMissionController : MissionController
{
	private UnitFacade UnitFacade
	{
		get { return Context.Instance.GetObject<UnitFacade>("unitFacade"); }
	}

	public override void OnEnter()
	{
		if (Owned)
		{
			return;
		}
		int fromLevel;
		int toLevel;
		GetLevelUpInfo(out fromLevel, out toLevel);
		int unitCode = GetUnitCode();
		List<ItemInfo> costs = GetCosts();
		UnitSettings unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
		MissionUpgradeCard card = MissionUpgradeCard.CreateLevelUpCard(mission, unitCode, toLevel, costs.ToArray(), GetMissingCosts(costs),
			unitSettings.GetUnitDefinition(unitCode), null, fromLevel > 0 ? MissionUpgradeCard.MissionType.UnitUpgrade : MissionUpgradeCard.MissionType.Unit);
		ShowMissionPopup<Mission3DPopup>("Combat/Mission3DPopup", card);
	}

	/// <summary>
	/// A new unit goes from level 0 to 1; a levelled one from its level to the next.
	/// </summary>
	public override void GetLevelUpInfo(out int fromLevel, out int toLevel)
	{
		if (GetUnlocks().Any())
		{
			fromLevel = 0;
			toLevel = 1;
			return;
		}
		int unitCode = GetUnitCode();
		fromLevel = UnitFacade.GetUnitLevel(unitCode);
		toLevel = UnitFacade.GetNextUnitLevel(unitCode);
	}

	/// <summary>
	/// The kind of unit the mission gives, whatever level it goes from.
	/// </summary>
	public UnitFacade.UnitType? GetUnitType(int fromLevel)
	{
		return UnitFacade.GetUnitType(GetUnitCode());
	}

	private IEnumerable<UnlockTradeValue> GetUnlocks()
	{
		return MapFacade.GetConquerRewards<UnlockTradeValue>(mission.Code);
	}

	/// <summary>
	/// The unit unlocked, or else the one whose leveler the mission gives.
	/// </summary>
	private int GetUnitCode()
	{
		UnlockTradeValue unlock = GetUnlocks().FirstOrDefault();
		if (unlock != null)
		{
			return unlock.LockId;
		}
		CounterTradeValue leveler = MapFacade.GetConquerRewards<CounterTradeValue>(mission.Code).First(counter => UnitFacade.IsLeveler(counter.Code));
		return UnitFacade.GetUnitByLeveler(leveler.Code);
	}
}
