using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Settings.Maps;

/// <summary>
/// The territories map of the map world: it lays out the main map's territories, sea routes and
/// mission flags from the settings, shows how the map stands, and plays what changed since the
/// map was last shown (territories and routes coming into view), one change after another,
/// unless a tutorial pauses them.
/// </summary>
public class MapManager : Actor
{
	private readonly Dictionary<int, TerritoryController> territories = new Dictionary<int, TerritoryController>();
	private readonly Dictionary<int, TerritoryController> seaRoutes = new Dictionary<int, TerritoryController>();
	private readonly Queue<MapVariationTask> variationTasks = new Queue<MapVariationTask>();
	private MapSnapshot snapshot;
	private bool pauseVariations;

	public MapManager()
	{
		MissionsControllers = new Dictionary<int, MissionController>();
	}

	/// <summary>
	/// The flag of each mission of the map, by the mission's code.
	/// </summary>
	public Dictionary<int, MissionController> MissionsControllers { get; private set; }

	public override bool RequiresContext
	{
		get { return false; }
	}

	private MapFacade MapFacade
	{
		get { return Context.Instance.GetObject<MapFacade>("mapFacade"); }
	}

	#region Public methods

	/// <summary>
	/// Lays the main map out, once: a territory for each territory of its continents, one for each
	/// sea route, and the flag of each mission at the place its view gives, of the class it names.
	/// </summary>
	public void Build()
	{
		if (MissionsControllers.Count > 0)
		{
			return;
		}
		MapDefinition map = SettingsModel.Instance.GetSettings<MapSettings>().GetMap(MapSettings.MainMapCode);
		foreach (ContinentDefinition continent in map.GetContinents())
		{
			foreach (TerritoryDefinition territory in continent.GetTerritories())
			{
				TerritoryController controller = CreateTerritory<TerritoryController>("GamePrefabs/Map/Territory", "territory" + territory.Code, territory.Code, territory.GetMissions());
				controller.ContinentDefinition = continent;
				territories[territory.Code] = controller;
			}
		}
		foreach (SeaRouteDefinition seaRoute in map.GetSeaRoutes())
		{
			seaRoutes[seaRoute.Code] = CreateTerritory<SeaTerritoryController>("GamePrefabs/Map/SeaRoute", "seaRoute" + seaRoute.Code, seaRoute.Code, seaRoute.GetMissions());
		}
		MapViewSettings viewSettings = SettingsModel.Instance.GetSettings<MapViewSettings>();
		foreach (TerritoryController territory in territories.Values.Concat(seaRoutes.Values))
		{
			foreach (MissionDefinition mission in territory.Missions)
			{
				MissionViewDefinition view = viewSettings.GetMissionViewDefinition(mission.Code);
				if (!view.Disabled)
				{
					CreateMission(mission, view, territory);
				}
			}
		}
	}

	/// <summary>
	/// Shows how the map stands now, from how it stood when it was last shown, and plays the
	/// changes; the missions won since are told as a MapChangeEventArgs.
	/// </summary>
	public void Refresh()
	{
		snapshot = MapFacade.GetSnapshot();
		MapSnapshot last = MapFacade.LastSnapshot ?? snapshot;
		MapVariation variation = MapFacade.GetVariation(last, snapshot);
		MapFacade.LastSnapshot = snapshot;

		// Territories and routes start as they were, and those that came into view turn visible
		// one after another.
		foreach (TerritoryController territory in territories.Values.Concat(seaRoutes.Values))
		{
			territory.SetState(last, variation);
		}
		foreach (int code in variation.ShownTerritories)
		{
			AddVariation(code, territories[code]);
		}
		foreach (int code in variation.ShownSeaRoutes)
		{
			AddVariation(code, seaRoutes[code]);
		}
		ApplyMissionsState();

		List<int?> won = variation.ChangedMissions.Where(code => MapFacade.IsMissionOwned(code) && IsFought(last.GetMissionState(code))).Select(code => (int?)code).ToList();
		if (won.Count > 0)
		{
			Context.Instance.GetObject<BasicEventManager>("basicEventManager").Dispatch(this, new MapChangeEventArgs(true, won.ToArray()));
		}
		StopCoroutine("PlayVariations");
		StartCoroutine("PlayVariations");
	}

	public MissionController GetMissionController(int code)
	{
		return MissionsControllers[code];
	}

	/// <summary>
	/// Leaves the map for the combat of a mission, in the world given.
	/// </summary>
	public void GotoMission(string worldId, MissionData missionData)
	{
		SetPauseMapVariations(true);
		Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").SwitchTo(worldId, missionData);
	}

	/// <summary>
	/// A paused map keeps its changes to play until it is resumed.
	/// </summary>
	public void SetPauseMapVariations(bool pause)
	{
		pauseVariations = pause;
	}

	/// <summary>
	/// While a cinematic plays the map's HUD is hidden and its flags are not tapped.
	/// </summary>
	public void SetCinematicState(bool playing)
	{
		TerritoriesMapWorld world = GetComponentInParent<TerritoriesMapWorld>();
		if (world != null && world.GetHud() != null)
		{
			if (playing)
				world.GetHud().Hide();
			else
				world.GetHud().Show();
		}
		FilterMissions(playing);
	}

	/// <summary>
	/// A filtered map takes no tap on its flags.
	/// </summary>
	public void FilterMissions(bool enabled)
	{
		foreach (MissionController mission in MissionsControllers.Values)
		{
			Collider collider = mission.GetComponent<Collider>();
			if (collider != null)
			{
				collider.enabled = !enabled;
			}
		}
	}

	/// <summary>
	/// Shows every territory and route of the map, the enemy's too, as the tutorial presents it.
	/// </summary>
	public void EnableYammaTerritoriesView()
	{
		foreach (TerritoryController territory in territories.Values.Concat(seaRoutes.Values))
		{
			territory.TransformToState(true);
			territory.UpdateVisible(true);
		}
	}

	/// <summary>
	/// Back to how the map stands.
	/// </summary>
	public void RestoreTerritoriesView()
	{
		MapVariation variation = MapFacade.GetVariation(snapshot, snapshot);
		foreach (TerritoryController territory in territories.Values.Concat(seaRoutes.Values))
		{
			territory.TransformToState(false);
			territory.SetState(snapshot, variation);
		}
		ApplyMissionsState();
	}

	#endregion

	#region Private methods

	private T CreateTerritory<T>(string prefabPath, string name, int code, IEnumerable<MissionDefinition> missions) where T : TerritoryController
	{
		GameObject go = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<GameObject>(prefabPath));
		go.name = name;
		UnityUtils.AttachToParent(go.transform, transform);
		T controller = go.GetComponent<T>() ?? go.AddComponent<T>();
		controller.Code = code;
		controller.Missions = missions.ToList();
		controller.mapManager = this;
		return controller;
	}

	private void CreateMission(MissionDefinition mission, MissionViewDefinition view, TerritoryController territory)
	{
		GameObject go = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/Map/Mission"));
		go.name = "mission" + mission.Code;
		UnityUtils.AttachToParent(go.transform, territory.transform);
		go.transform.position = new Vector3(view.X, view.Y, 0f);
		MissionController controller = (MissionController)go.AddComponent(Type.GetType(view.Controller));
		controller.mission = mission;
		controller.missionView = view;
		controller.territory = territory;
		controller.mapManager = this;
		go.GetComponent<MissionInteractionStrategy>().missionController = controller;
		MissionsControllers[mission.Code] = controller;
	}

	/// <summary>
	/// The flags stand as the map stands now: the territories they lie on have their final
	/// visibility.
	/// </summary>
	private void ApplyMissionsState()
	{
		MapVariation variation = MapFacade.GetVariation(snapshot, snapshot);
		foreach (MissionController mission in MissionsControllers.Values)
		{
			mission.SetState(snapshot, variation);
		}
	}

	private void AddVariation(int code, TerritoryController territory)
	{
		ITask task = territory.UpdateVisible(true);
		if (task != null)
		{
			variationTasks.Enqueue(new MapVariationTask(code, task));
		}
	}

	private IEnumerator PlayVariations()
	{
		TaskManager taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
		while (variationTasks.Count > 0)
		{
			while (pauseVariations)
			{
				yield return null;
			}
			MapVariationTask variation = variationTasks.Dequeue();
			TaskStatus status = taskManager.Execute(variation.Task);
			while (!status.Completed)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// A state the player fights from: an enemy mission, or a tower under attack.
	/// </summary>
	private static bool IsFought(string state)
	{
		return state == Calnorex.Game.Items.ItemStates.Enemy || state == Calnorex.Game.Items.ItemStates.UnderAttack;
	}

	#endregion
}
