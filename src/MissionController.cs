using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Results;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Users;

/// <summary>
/// A mission's flag on the map. A tap (through its MissionInteractionStrategy) enters it: a card
/// of what the fight costs and gives, and the fight itself once the player accepts. The map
/// manager makes one for each mission of the map, of the class its view names.
/// </summary>
public class MissionController : Actor
{
	protected CombatFacade CombatFacade
	{
		get { return Context.Instance.GetObject<CombatFacade>("combatFacade"); }
	}

	public MissionDefinition mission;
	public MissionViewDefinition missionView;
	public TerritoryController territory;
	public MapManager mapManager;

	public override bool RequiresContext
	{
		get { return false; }
	}

	#region Context

	protected MapFacade MapFacade
	{
		get { return Context.Instance.GetObject<MapFacade>("mapFacade"); }
	}

	protected GameItemFacade ItemFacade
	{
		get { return Context.Instance.GetObject<GameItemFacade>("itemFacade"); }
	}

	protected PopupManager PopupManager
	{
		get { return Context.Instance.GetObject<PopupManager>("popupManager"); }
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Won by the player, and not yet read as lost.
	/// </summary>
	public bool Owned
	{
		get { return MapFacade.IsMissionOwned(mission.Code); }
	}

	/// <summary>
	/// Whether the territory or sea route the mission lies on is in view.
	/// </summary>
	public bool IsParentVisible
	{
		get { return territory == null || territory.Visible; }
	}

	public Vector3 WorldPosition
	{
		get { return transform.position; }
	}

	/// <summary>
	/// Not yet discovered, or blocked by the missions before it.
	/// </summary>
	public virtual bool IsMissionLocked()
	{
		return !MapFacade.IsMissionVisible(mission.Code) || MapFacade.IsMissionBlocked(mission.Code);
	}

	/// <summary>
	/// The flag shows once the mission is in view.
	/// </summary>
	public virtual void SetState(MapSnapshot snapshot, MapVariation mapVariation)
	{
		gameObject.SetActive(IsParentVisible && snapshot.GetMissionState(mission.Code) != Calnorex.Game.Items.ItemStates.Hidden);
	}

	/// <summary>
	/// An enemy mission shows its card; one the player holds shows its territory.
	/// </summary>
	public virtual void OnEnter()
	{
		if (Owned)
		{
			ShowTerritory();
			return;
		}
		ShowMissionPopup<Mission2DPopup>("Combat/Mission2DPopup", CreateCard());
	}

	/// <summary>
	/// The mission in its territory's view: the enemy lord's icon and what winning gives, in the
	/// colour of who holds it; the territory's main mission larger.
	/// </summary>
	public TerritoryInfoCard CreateTerritoryCard()
	{
		ViewDefinition lord = SettingsModel.Instance.GetSettings<ViewSettings>().GetViewDefinition(GetLordCode());
		bool main = mission.Territory != null && mission.Territory.MainMission == mission;
		return TerritoryInfoCard.Create(null, lord, GetRewards().FirstOrDefault(), Owned ? Team.Blue : Team.Red, main);
	}

	public virtual ITask GetLockedTooltipTask(IInteractive interactive)
	{
		return new GameMapTooltipTask(gameObject.transform, Vector3.forward * 10f, interactive, "Popups/UpcomingFeatureTooltip", GetReplaceObjectTooltip());
	}

	public virtual ITask GetTerritoryLockedTask(IInteractive interactive)
	{
		var extraInfo = new Dictionary<string, object>();
		extraInfo.Add("messageId", "TerritoryLocked");
		extraInfo.Add("type", "Map");
		return new GameMapTooltipTask(gameObject.transform, Vector3.forward * 10f, interactive, "Popups/UpcomingFeatureTooltip", extraInfo);
	}

	/// <summary>
	/// What a tap on an owned mission tells; nothing by default.
	/// </summary>
	public virtual ITask GetInfoTask()
	{
		return null;
	}

	/// <summary>
	/// The text the map tells after a combat for this mission, as "Map.Camp.Victory".
	/// </summary>
	public virtual string GetPostBattleMessageTextKey(bool victory)
	{
		return string.Format("Map.{0}.{1}", missionView.ViewType, victory ? "Victory" : "Defeat");
	}

	/// <summary>
	/// The level a unit goes from and to by winning the mission; none but for level up missions.
	/// </summary>
	public virtual void GetLevelUpInfo(out int fromLevel, out int toLevel)
	{
		fromLevel = 0;
		toLevel = 0;
	}

	#endregion

	#region Protected methods

	protected virtual Dictionary<string, object> GetReplaceObjectTooltip()
	{
		var args = new Dictionary<string, object>();
		args.Add("messageId", "MissionLocked");
		args.Add("type", "Map");
		return args;
	}

	/// <summary>
	/// The mission's card: a camp's, with what the fight costs and what winning gives.
	/// </summary>
	protected virtual ICard CreateCard()
	{
		List<ItemInfo> costs = GetCosts();
		return MissionCard.CreateCampCard(mission, costs.ToArray(), GetMissingCosts(costs), GetRewards());
	}

	protected List<ItemInfo> GetCosts()
	{
		return MapFacade.GetCombatCostInfos(mission.Code, new BasicOperationContext());
	}

	protected List<ItemInfo> GetMissingCosts(List<ItemInfo> costs)
	{
		return costs.Where(cost => !ItemFacade.GetCostStatus(cost, null).IsMet).ToList();
	}

	protected List<ItemInfo> GetRewards()
	{
		return MapFacade.GetCombatRewardInfos(mission.Code, Calnorex.Game.Models.Combat.CombatResult.WON);
	}

	/// <summary>
	/// The territory the mission lies on: a card for each of its missions in view.
	/// </summary>
	protected void ShowTerritory()
	{
		TerritoryInfoPopup popup = PopupManager.Create<TerritoryInfoPopup>("Map/TerritoryInfoPopup");
		foreach (MissionController other in mapManager.MissionsControllers.Values)
		{
			if (other.territory == territory && other.gameObject.activeSelf)
			{
				popup.AddCardModel(other.CreateTerritoryCard());
			}
		}
		PopupManager.Show(popup);
	}

	/// <summary>
	/// The unit the combat is won by beating, or else the first of the enemy's.
	/// </summary>
	protected int GetLordCode()
	{
		IList<UnitConstraint> units = mission.EnemyConstraint.UnitsContraints;
		UnitConstraint lord = units.FirstOrDefault(unit => unit.MissionTarget) ?? units.First();
		return lord.Codes.First();
	}

	/// <summary>
	/// Shows the card in the popup named; accepting it sets the mission's combat up.
	/// </summary>
	protected T ShowMissionPopup<T>(string popupName, ICard card) where T : MissionPopup
	{
		T popup = PopupManager.Create<T>(popupName);
		popup.SetData(card);
		popup.OnApply = delegate { Fight(); };
		PopupManager.Show(popup);
		return popup;
	}

	/// <summary>
	/// Sets the mission's combat up (paying what it costs) and goes into it.
	/// </summary>
	protected void Fight()
	{
		SetUpMissionResult result = CombatFacade.TrySetUpMission(mission.Code, new SetupMissionPostponementCommandDelegate(delegate { Fight(); }, mission.Code));
		if (result.Success)
		{
			EnterMission(new MissionData(mission, result.EnemyArmy, Owned));
		}
	}

	protected virtual void EnterMission(MissionData missionData)
	{
		mapManager.GotoMission("Combat", missionData);
	}

	#endregion
}
