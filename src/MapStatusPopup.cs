/*
 * Map progress popup. The constructor registers ten mission categories. SetData walks the mission
 * controllers, counting each one toward the overall totals and toward one category chosen from its
 * view type. It then creates one row view per category and sets the "Total" and "Current"
 * replacement values. Counts live in fields, so each call to SetData adds to the earlier ones.
 */
using UnityEngine;
using System.Collections.Generic;

using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Native;
using Calnorex.Commons.Settings;
using Calnorex.Game.Settings;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Facades;
using Calnorex.Commons.Services.Backend;
using Calnorex.Commons.Facades.Items;

using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Facades.Notifications;
using Calnorex.Game.Services;

using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Popups;

public class MapStatusPopup : GamePopup
{
	public UIGrid ItemsHolder;
	
	public GameObject ItemPrefab;

	/// <summary>
	/// Overall counters across every mission passed to SetData, including those that match no
	/// category.
	/// </summary>
	private int totalMissions = 0;
	private int ownedMissions = 0;
	
	/// <summary>
	/// Keys are fixed in the constructor. AddToItem indexes this map directly, so an unregistered
	/// name would throw KeyNotFoundException.
	/// </summary>
	private Dictionary<string, MapStatusItem> mapStatusItems = new Dictionary<string, MapStatusItem>();
	
	public MapStatusPopup () {
		LayerType 				= PopupLayerType.UI_2D;
		BlockScreen 			= true;
		CloseOnBackgroundClick	= false;
		CloseButtonEnabled 		= true;
		// Each category starts at 0 of 0; Dictionary.Add would throw if a name were registered
		// twice.
		AddItemStatus("castleMissions");
		AddItemStatus("towerMissions");
		AddItemStatus("villageGoldMissions");
		AddItemStatus("newTroopMissions");
		AddItemStatus("newDragonMissions");
		AddItemStatus("newSiegeMissions");
		AddItemStatus("newSpellMissions");
		AddItemStatus("troopUpgradeMissions");
		AddItemStatus("shipMissions");
		AddItemStatus("campMissions");
	}
	
	protected override void Init() {
		base.Init();
		RefreshLocalization();		
	}
	
	private void AddItemStatus(string missionType){
		mapStatusItems.Add(missionType, new MapStatusItem(missionType));	
	}
	
	private void AddToItem(string missionType, bool owned){
		mapStatusItems[missionType].Add(owned);	
	}
	
	public void SetData(Dictionary<int, MissionController> missionsControllers) {		
		foreach(MissionController missionController in missionsControllers.Values) {
			totalMissions++;
			bool added = missionController.Owned;
			ownedMissions = added ? ownedMissions + 1 : ownedMissions;
		
			switch(missionController.missionView.ViewType) {
			case MissionViewDefinition.MissionViewType.ship:
				AddToItem("shipMissions", added);
				break;
			case MissionViewDefinition.MissionViewType.camp:
				AddToItem("campMissions", added);
				break;
			case MissionViewDefinition.MissionViewType.castle:
				AddToItem("castleMissions", added);
				break;
			case MissionViewDefinition.MissionViewType.reward:
				// Reward missions count toward the same category as level-up missions that unlock
				// a dragon.
				AddToItem("newDragonMissions", added);
				break;
			case MissionViewDefinition.MissionViewType.levelUp:
				int fromLevel;
				int toLevel;
				
				missionController.GetLevelUpInfo(out fromLevel, out toLevel);
				// The cast expects a LevelUpMissionController for every levelUp view type; the
				// unit type is looked up for fromLevel.
				UnitFacade.UnitType? unitType = (missionController as LevelUpMissionController).GetUnitType(fromLevel);
				
				// For example, toLevel 3 counts as a troop upgrade, while toLevel 1 with a Dragon
				// unit type goes to newDragonMissions. A null unit type with toLevel 1 counts in
				// the overall totals but in no category.
				if(toLevel > 1) {
					AddToItem("troopUpgradeMissions", added);
					
				} else if(unitType != null) {
					switch(unitType) {
					case UnitFacade.UnitType.Infantry:
						AddToItem("newTroopMissions", added);
						break;
					case UnitFacade.UnitType.Dragon:
						AddToItem("newDragonMissions", added);
						break;
					case UnitFacade.UnitType.Siege:
						AddToItem("newSiegeMissions", added);
						break;
					case UnitFacade.UnitType.Spell:
						AddToItem("newSpellMissions", added);
						break;
					}
				}
				break;
			case MissionViewDefinition.MissionViewType.producer:
				AddToItem("villageGoldMissions", added);
				break;
			case MissionViewDefinition.MissionViewType.tower:
				AddToItem("towerMissions", added);
				break;
			default:
				// Unknown view types are logged, but they are still counted in the totals.
				Debug.LogError("No mission type");
				break;
			}
		}
		Debug.LogFormat("Total missions {0}", totalMissions);
		
		foreach(MapStatusItem item in mapStatusItems.Values){
			CreateMissionStatusItemView(item);
		}
		
		// Flags the grid to lay out the newly added rows.
		ItemsHolder.repositionNow = true;
		
		SetReplaceValue("Total", totalMissions);
		SetReplaceValue("Current", ownedMissions);
	}
	
	private void CreateMissionStatusItemView(MapStatusItem item) {	
		GameObject actor = Instantiate(ItemPrefab) as GameObject;
		UnityUtils.AttachToParent(actor.transform, ItemsHolder.transform);
		actor.GetComponent<MapStatusItemView>().SetData(item);
	}

}
