/*
 * Builds a list of cinematics the user can replay and plays the chosen one. Setup fills itemsInfo
 * from the configured cinematics. When the "game.unlockAllCinematics" switch is on, it also adds
 * conquer, dungeon reward, arena category, level-up and unit presentation entries. After a frame
 * it rebuilds the grid with one CinematicsPopupItem per available entry. An item press goes back
 * through PlayCinematic into ShowCinematic, which fades out, hides the world, runs the entry's
 * task and then restores the world under a fade-in. Setup and playback rely on the manager and
 * settings resolved in Init.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Spells;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Models.Cinematics;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Arena;
using Calnorex.Game.Settings.Cinematics;
using Calnorex.Game.Settings.Combat;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Settings.Units;

using UnityEngine;


public class CinematicsPopup : GamePopup
{
	public GameObject MainContainer;
	public UIGrid ItemsGrid;
	


	// other
	TaskConfiguredManager taskConfiguredManager;
	WorldSwitcher worldSwitcher;
	UnitSettings unitSettings;
	/// <summary>
	/// itemsInfo keeps every loaded entry, including unavailable ones, while items keeps only the
	/// rows actually created; both are replaced on each Setup.
	/// </summary>
	List<CinematicItemInfo> itemsInfo;
	List<CinematicsPopupItem> items;




	public CinematicsPopup()
		: base()
	{
		LayerType = PopupLayerType.UI_2D;
		BlockScreen = true;
		// The popup cannot be dismissed by a background click or a close button.
		CloseOnBackgroundClick = false;
		CloseButtonEnabled = false;
	}




	protected override void Init()
	{
		base.Init();

		// The task manager runs every named task during playback, and unitSettings feeds the unit
		// loop in LoadCinematicInfos.
		taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
		worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
		unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
	}




	public override IEnumerator Setup()
	{
		// Entries are loaded before the frame wait, so itemsInfo is complete before any row is
		// built.
		LoadCinematicInfos();

		items = new List<CinematicsPopupItem>();

		yield return new WaitForEndOfFrame();
		
		// Removes rows left from an earlier Setup so repeated calls do not duplicate them; the
		// loop ends only because each destroy lowers childCount.
		while (ItemsGrid.transform.childCount > 0)
		{
			NGUITools.Destroy(ItemsGrid.transform.GetChild(0).gameObject);
		}

		foreach (CinematicItemInfo itemInfo in itemsInfo)
		{
			// Unavailable entries, such as locked units, get no row at all.
			if (!itemInfo.Available)
				continue;

			CinematicsPopupItem item = CinematicsPopupItem.Create(this, itemInfo);
			UnityUtils.AttachToParent(item.transform, ItemsGrid.transform);
			items.Add(item);
		}

		// Lays out the rows attached above.
		ItemsGrid.Reposition();
		
		yield return null;
	}

	private void LoadCinematicInfos()
	{
		itemsInfo = new List<CinematicItemInfo>();

		CinematicsSettings settings = SettingsModel.Instance.GetSettings<CinematicsSettings>();
		// Every configured cinematic is listed; its availability is decided inside
		// CinematicItemInfo.
		foreach (CinematicDefinition cinematic in settings.Cinematics)
		{
			itemsInfo.Add(new CinematicItemInfo(cinematic));
		}

		SwitchService switchService = Context.Instance.GetObject<SwitchService>("switchService");
		bool unlockAll = switchService.IsEnabled("game.unlockAllCinematics");

		// With the switch off the list holds only the configured cinematics.
		if (!unlockAll)
		{
			return;
		}

		// Entries are appended in this order: conquer, dungeon rewards, arena categories,
		// level-up, units; the grid shows them in the same order.
		InitConquerCinematics();

		CombatTerrainsViewSettings terrainsSettings = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();
		// All dungeon reward entries share this boss room and differ only by reward: 10 of the
		// MagatamaCode stock with Exact strategy, then six unlock rewards given by numeric code.
		CombatRoomDefinition bossRoom = terrainsSettings.RoomsDefinition.GetRoomDefinition("GreenRoomBoss");
		GameItemFacade itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");

		itemsInfo.Add(
			new CinematicItemInfo(
				new DungeonCompleteRewardInfo(
					itemFacade.GetItemInfoFromTradeValue(new StockTradeValue(GameStockFacade.MagatamaCode, 10, StockStrategy.Exact)),
					bossRoom
				),
				true
			)
		);
		itemsInfo.Add(
			new CinematicItemInfo(
				new DungeonCompleteRewardInfo(
					itemFacade.GetItemInfoFromTradeValue(new UnlockTradeValue(5316)),
					bossRoom
				),
				true
			)
		);
		itemsInfo.Add(
			new CinematicItemInfo(
				new DungeonCompleteRewardInfo(
					itemFacade.GetItemInfoFromTradeValue(new UnlockTradeValue(5319)),
					bossRoom
				),
				true
			)
		);
		itemsInfo.Add(
			new CinematicItemInfo(
				new DungeonCompleteRewardInfo(
					itemFacade.GetItemInfoFromTradeValue(new UnlockTradeValue(5223)),
					bossRoom
				),
				true
			)
		);
		itemsInfo.Add(
			new CinematicItemInfo(
				new DungeonCompleteRewardInfo(
					itemFacade.GetItemInfoFromTradeValue(new UnlockTradeValue(5224)),
					bossRoom
				),
				true
			)
		);
		itemsInfo.Add(
			new CinematicItemInfo(
				new DungeonCompleteRewardInfo(
					itemFacade.GetItemInfoFromTradeValue(new UnlockTradeValue(5225)),
					bossRoom
				),
				true
			)
		);
		itemsInfo.Add(
			new CinematicItemInfo(
				new DungeonCompleteRewardInfo(
					itemFacade.GetItemInfoFromTradeValue(new UnlockTradeValue(5226)),
					bossRoom
				),
				true
			)
		);

		ArenaSettings arenaSettings = SettingsModel.Instance.GetSettings<ArenaSettings>();
		IEnumerable<CategoryDefinition> categories = arenaSettings.GetCategories();
		foreach (CategoryDefinition category in categories)
		{
			// One entry per arena category, built from that category's From value.
			itemsInfo.Add(new CinematicItemInfo(new MultiplayerCategoryChangedInfo(category, category.From, true), true));
		}

		HeroFacade heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
		// Shows the level-up for the hero's current level.
		ShogunLevelUpCinematicInfo shogunLevelUpInfo = new ShogunLevelUpCinematicInfo(heroFacade.GetCurrentLevel());
		itemsInfo.Add(new CinematicItemInfo(shogunLevelUpInfo, true));

		UnitFacade unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
		foreach (UnitDefinition unitDefinition in unitSettings.GetUnitsDefinitions())
		{
			// Enemy-only units and heroes are skipped.
			if (unitDefinition.OnlyEnemy || unitFacade.IsHero(unitDefinition.Code))
			{
				continue;
			}

			int unitLevel = unitFacade.GetUnitLevel(unitDefinition.Code);
			UnitPresentationInfo unitInfo = new UnitPresentationInfo(unitDefinition.Code, unitLevel);
			// Locked units are added as unavailable, so Setup filters them out of the grid.
			bool isAvailable = unitFacade.IsUnitUnlocked(unitDefinition.Code);
			itemsInfo.Add(new CinematicItemInfo(unitInfo, isAvailable));
		}
	}
	
	/// <summary>
	/// Gathers, for each conquer cinematic name, the distinct terrain background prefabs used by
	/// missions, then adds one entry per name and background pair.
	/// </summary>
	private void InitConquerCinematics()
	{
		MapSettings mapSettings = SettingsModel.Instance.GetSettings<MapSettings>();
		var missions = mapSettings.GetMissions();

		var terrainsSettings = SettingsModel.Instance.GetSettings<CombatTerrainsViewSettings>();

		// Maps a cinematic name to its unique background prefab paths in first-seen order.
		Dictionary<string, List<string>> anims = new Dictionary<string, List<string>>();

		foreach (var m in missions)
		{
			MissionData mission = null;
			// A mission whose MissionData construction throws is skipped without any entry.
			try
			{
				mission = new MissionData(m);
			}
			catch
			{
				continue;
			}

			// Enum.Parse throws if MissionType is not a member name of the enum.
			MissionViewDefinition.MissionViewType missionType = (MissionViewDefinition.MissionViewType)System.Enum.Parse(typeof(MissionViewDefinition.MissionViewType), mission.MissionType);
			switch (missionType)
			{
				case MissionViewDefinition.MissionViewType.castle:
					this.TryAddAnimation(anims, "ConquerCastle", mission, terrainsSettings);
					break;
				case MissionViewDefinition.MissionViewType.tower:
					this.TryAddAnimation(anims, "ConquerTower", mission, terrainsSettings);
					// Tower missions feed both the conquer and the defend cinematic.
					this.TryAddAnimation(anims, "DefendTower", mission, terrainsSettings);
					break;
				case MissionViewDefinition.MissionViewType.producer:
					this.TryAddAnimation(anims, "ConquerProducer", mission, terrainsSettings);
					break;
				// Other mission types add nothing.
				default:
					break;
			}
		}

		foreach (var p in anims)
		{
			foreach (string v in p.Value)
			{
				// For key "ConquerTower" and background "a/b/Forest", the prefab is
				// "GamePrefabs/Cinematics/ConquerTower" and the label "ConquerTower [Forest]".
				var info = new CinematicInfo("GamePrefabs/Cinematics/" + p.Key);
				info.AddExtraData("backgroundPrefabPath", v);
				// With no '/' in the path, LastIndexOf returns -1 and the whole path is used.
				string background = v.Substring(v.LastIndexOf('/') + 1);
				itemsInfo.Add(new CinematicItemInfo("SimpleCinematic", info, p.Key + " [" + background + "]", true));
			}
		}
	}

	private void TryAddAnimation(Dictionary<string, List<string>> anims, string cinematicName, MissionData mission, CombatTerrainsViewSettings terrainsSettings)
	{
		List<string> foundAnims;
		// A name gets a list only when some mission calls for it, so a name with no matching
		// missions never yields entries.
		if (!anims.TryGetValue(cinematicName, out foundAnims))
		{
			foundAnims = new List<string>();
			anims.Add(cinematicName, foundAnims);
		}

		CombatTerrainDefinition terrain = terrainsSettings.TerrainsDefinition.GetTerrainViewDefinition(mission);
		// Each terrain path is kept once per name, even when many missions share that terrain.
		if (!foundAnims.Contains(terrain.PrefabPath))
		{
			foundAnims.Add(terrain.PrefabPath);
		}
	}


	// external interaction
	public void PlayCinematic(CinematicsPopupItem item)
	{
		StartCoroutine(ShowCinematic(item.ItemInfo));
	}




	// internal interaction
	IEnumerator ShowCinematic(CinematicItemInfo info)
	{
		// The world changes only after the fade-out finishes, so the switch happens on a black
		// screen.
		BlackFader fader = BlackFader.CreateFadeOut();
		while (fader.Fading)
		{
			yield return null;
		}

		yield return StartCoroutine(SetWorldVisible(false));

		TaskStatus task = taskConfiguredManager.Execute(info.TaskName, info.TaskParams);
		// The fader is removed once the task has started, after the world is hidden, so the
		// cinematic itself is visible.
		fader.Remove();

		while (!task.Completed)
		{
			yield return null;
		}

		// The fade-in is created before the world is shown again, and the coroutine ends only
		// after the fade finishes.
		fader = BlackFader.CreateFadeIn(null, true);

		yield return new WaitForEndOfFrame();

		yield return StartCoroutine(SetWorldVisible(true));

		while (fader.Fading)
		{
			yield return null;
		}
	}


	/// <summary>
	/// Toggles this popup's container and blocker together with the world, which is switched
	/// through the "SetWorldVisible" task, and waits until that task reports completion.
	/// </summary>
	IEnumerator SetWorldVisible(bool visible)
	{
		MainContainer.SetActive(visible);
		blockerHolder.SetActive(visible);
		
		TaskStatus task = taskConfiguredManager.Execute("SetWorldVisible", new { visible = visible });
		while (!task.Completed)
		{
			yield return null;
		}
	}
}
