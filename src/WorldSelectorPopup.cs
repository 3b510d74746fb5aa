using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Worlds;
using Calnorex.Commons.Popups;

/// <summary>
/// The worlds the player can go to, each with the missions and territories won of it; the
/// current world's row takes the player back to its map, the others are locked or coming soon.
/// </summary>
public class WorldSelectorPopup : GamePopup
{
	public UIGrid ItemsHolder;

	public GameObject ItemPrefab;

	public WorldSelectorPopup()
	{
		LayerType = PopupLayerType.UI_2D;
		BlockScreen = true;
		CloseOnBackgroundClick = true;
		CloseButtonEnabled = true;
	}

	protected override void Init()
	{
		base.Init();
		WorldFacade worldFacade = Context.Instance.GetObject<WorldFacade>("worldFacade");
		foreach (WorldInfo world in worldFacade.GetWorldsInfo())
		{
			CreateWorldItem(world);
		}
		ItemsHolder.repositionNow = true;
		RefreshLocalization();
	}

	private void CreateWorldItem(WorldInfo world)
	{
		GameObject item = Instantiate(ItemPrefab) as GameObject;
		item.name = "world" + world.Id;
		UnityUtils.AttachToParent(item.transform, ItemsHolder.transform);

		UnityUtils.GetGameObjectByName(item, "locked").SetActive(world.Locked && !world.CommingSoon);
		UnityUtils.GetGameObjectByName(item, "comingSoon").SetActive(world.CommingSoon);
		UnityUtils.GetGameObjectByName(item, "completed").SetActive(world.Completed);
		UnityUtils.GetGameObjectByName(item, "current").SetActive(world.Current);
		NGUIUtils.ChangeSprite(UnityUtils.GetComponentByName<UISprite>(item, "icon"), world.AtlasName, world.IconName);
		// A world with no territories shows an empty bar.
		UnityUtils.GetComponentByName<UISprite>(item, "bar/bar").fillAmount = world.TotalTerritories > 0 ? world.Percentage / 100f : 0f;

		var replaceObj = new Dictionary<string, object>();
		replaceObj.Add("worldName", world.Name);
		replaceObj.Add("completedMissions", world.CompletedMissions);
		replaceObj.Add("totalMissions", world.TotalMissions);
		replaceObj.Add("completedTerritories", world.CompletedTerritories);
		replaceObj.Add("totalTerritories", world.TotalTerritories);
		item.GetComponent<LocaleFiller>().Refresh(replaceObj);

		if (world.Current)
		{
			EventDelegate.Add(item.GetComponent<UIButton>().onClick, Close);
		}
	}
}
