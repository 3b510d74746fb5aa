/*
 * Runs the town world. Enable loads the town's items once through a loading task, waiting frame by
 * frame until the completion callback sets itemsLoaded, loads the Town injection scope and marks
 * the item controller map ready. It then builds the HUD, preloads popup items, starts town audio,
 * shows the items root, picks a camera focus point and dispatches the welcome event. Disable
 * undoes the view side but keeps the loaded items. Two static flags limit the welcome and
 * daily-reward events to one each per program run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.World;
using Calnorex.Game;
using Calnorex.Game.Events.Misc;
using Calnorex.Game.Facades.DailyBonuses;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.WarTemples;
using Calnorex.Game.Items;
using Calnorex.Game.Loading;
using Calnorex.Game.Worlds;

public class TownWorld : AbstractWorld
{
    private TownHUDController hudController;

    public SphereCameraController CameraController;
    public WaypointsManager Waypoints;
    public Transform locationsContainer;
    public List<Transform> buildersPH;
    public Transform hideBuildersPH;

    private const string CREATE_ITEMS = "createItems";

    /// <summary>
    /// Used when Enable gets no WorldSwitchParam; FocusPoint keeps the last chosen point for
    /// ExecuteFocusTask.
    /// </summary>
    private Vector3 DefaultFocusPoint;
    private Vector3 FocusPoint;

    private BasicEventManager BasicEventManager;
    private WarTempleFacade WarTempleFacade;

    /// <summary>
    /// Once true, later Enable calls skip item loading.
    /// </summary>
    private bool itemsLoaded = false;

    public TownWorld()
    {
        DefaultFocusPoint = new Vector3(55, 0, 35);
        this.NameId = GameMode.Town.Name;
    }

    public override ICameraController GetCamera()
    {
        return this.CameraController;
    }

    /// <summary>
    /// Matches a child whose name is the id, or starts with the id followed by a dash: id 12
    /// matches "12" and "12-a" but not "120" or "-12". Children of the match are destroyed before
    /// it is returned; null means there is no container or no match.
    /// </summary>
    public Transform GetItemLocation(int itemId)
    {
        if (locationsContainer != null)
        {
            string searchId = itemId.ToString();
            foreach (Transform tr in locationsContainer)
            {
                int separatorIndex = tr.name.IndexOf('-');

                if ((separatorIndex > 0 && tr.name.Substring(0, separatorIndex) == searchId) ||
					(tr.name == searchId))
                {
                    // delete old child (old building)
                    if (tr.childCount > 0)
                        for (int c = 0; c < (tr.childCount); c++)
                            Destroy(tr.GetChild(c).gameObject);
                    return tr;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Hands out spots from the front of the list and removes them. When none are left, every
    /// caller gets the shared hideBuildersPH, which is not removed.
    /// </summary>
    public Transform GetFreeBuilderSpot()
    {
        if (buildersPH.Count > 0)
        {
            Transform builderSpot = buildersPH[0];
            buildersPH.RemoveAt(0);
            return builderSpot;
        }
        else
            return hideBuildersPH;
    }

    public void GetBackBuilderSpot(Transform spot)
    {
        // Returned spots go to the back of the list, so they are handed out again in the order
        // they came back.
        buildersPH.Add(spot);
    }

    protected override void Init()
    {
        base.Init();
        // Enable, Welcome and DailyReward use these, so Init must have run before them.
        BasicEventManager = Context.Instance.GetObject<BasicEventManager>();
        WarTempleFacade = Context.Instance.GetObject<WarTempleFacade>("warTempleFacade");
    }

    protected void ExecuteFocusTask()
    {
        TaskManager focusManager = Context.Instance.GetObject<TaskManager>("taskManager");
        focusManager.Execute(new Calnorex.Commons.Tasks.Cam.ZoomAndFocus(FocusPoint, 29f, .01f, .01f));
    }

    /// <summary>
    /// Centers on the item's footprint, with the placeable's 2D y becoming world z: position (10,
    /// 20) with width 4 and length 6 gives (12, 0, 23).
    /// </summary>
    private Vector3 GetFocusPointByItemId(int id)
    {
        GameItemFacade itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        Item item = itemFacade.GetItem(id);

        // Position of the item itself
        IPlaceable itemPlaceable = item.GetCapability<IPlaceable>();

        // Adds the half width and length to the existing position
        // to get the position in the middle of the item
        Vector3 focusPoint =
            new Vector3(
                       itemPlaceable.Position.x + (itemFacade.GetItemWidthById(id)/2),
                       0,
                       itemPlaceable.Position.y + (itemFacade.GetItemLengthById(id)/2)
                       );

        return focusPoint;
    }

    protected void OnTownLoaderComplete()
    {
        // Set first, since the Enable loop polls this flag to resume.
        itemsLoaded = true;

        // Load town game scope
        Calnorex.Commons.Injection.Context.Instance.LoadScope("Town");
        ItemControllersMap.Instance.IsReady = true;
    }

    public override IEnumerator Enable(object param)
    {
        if (!this.itemsLoaded)
        {
            var townLoader = new GameLoadingTaskContainer(OnTownLoaderComplete);
            townLoader.AddTask(CREATE_ITEMS, new GameCreateTownItemsTask());
            townLoader.Start();

            // Resumes one frame at a time until OnTownLoaderComplete has run.
            while (!this.itemsLoaded)
                yield return null;
        }


        //create hud		
        Transform hudTransform = (Transform)Instantiate(AssetsManager.LoadPrefab<Transform>("GamePrefabs/UI/TownHUD"));
        hudTransform.AttachToParent(CameraControllerProxy.Instance.GetLayerManager().hudPanel.transform);
        hudController = hudTransform.GetComponent<TownHUDController>();

        PrefabsPoolManager.Instance.RemovePrefabPool("Combat");

        // Preloads one locked and one unlocked selector item per war temple unit, using the
        // facade's current counts, and waits for each preload.
        yield return PrefabsPoolManager.Instance.PreloadPrefab("Popup", "Popups/CharSelectorItemLocked", WarTempleFacade.GetLockedUnitsCount());

        yield return PrefabsPoolManager.Instance.PreloadPrefab("Popup", "Popups/CharSelectorItem", WarTempleFacade.GetUnlockedUnitsCount());

        SoundManager manager = Context.Instance.GetObject<SoundManager>("soundManager");

        manager.PlayMusic((int)CombatSoundsMap.Town.Music);
        manager.PlaySound((int)CombatSoundsMap.Town.TownAmbient);

        hudController.EnableHud();
        ItemsRootController.Instance.gameObject.SetActive(true);

        WorldSwitchParam switchParam = (param as WorldSwitchParam);
        // Any other parameter type, or null, falls back to the default focus; a switch parameter's
        // TargetCode is read as an item id.
        if (switchParam != null)
        {
            // Define where the camera will be focused
            FocusPoint = GetFocusPointByItemId(switchParam.TargetCode);
        }
        else
        {
            FocusPoint = DefaultFocusPoint;
        }

        Welcome();
    }

    /// <summary>
    /// Static, so the welcome event is sent once per program run, across all TownWorld instances.
    /// </summary>
    private static bool welcomeWasShown = false;

    public void Welcome()
    {
        if (!welcomeWasShown)
        {
            welcomeWasShown = true;
            BasicEventManager.Dispatch(this, new WelcomeEventArgs());
        }
    }

    private static bool dailyRewardWasShown = false;

    /// <summary>
    /// Returns true only on the call that dispatches, which needs the initial tutorial done, no
    /// earlier dispatch this run and a ready daily bonus; every later call returns false.
    /// </summary>
    public bool DailyReward()
    {
        var dailyBonusFacade = Context.Instance.GetObject<DailyBonusFacade>("dailyBonusFacade");
        var tutorialFacade = Context.Instance.GetObject<TutorialFacade>("tutorialFacade");

        var dailyRewardPopupShown = false;
        if (tutorialFacade.InitialTutorialCompleted() && !dailyRewardWasShown && dailyBonusFacade.HasReadyDailyBonuses())
        {
            dailyRewardWasShown = true;
            BasicEventManager.Dispatch(this, new DailyRewardEventArgs());
            dailyRewardPopupShown = true;
        }
        
        return dailyRewardPopupShown;
    }

    public override IEnumerator Disable(object param)
    {
        SoundManager manager = Context.Instance.GetObject<SoundManager>("soundManager");
        manager.StopSoundFX((int)CombatSoundsMap.Town.TownAmbient);

        ItemsRootController.Instance.gameObject.SetActive(false);
        // The HUD teardown runs only if Enable created a HUD, and clears the not-visible panel's
        // children first.
        if (hudController != null)
        {
            CameraControllerProxy.Instance.GetLayerManager().NotVisiblePanel.transform.DestroyChildren();
            hudController.DisableHud();
            Destroy(hudController.gameObject);
        }

        // Releases NGUI draw calls left inactive once the HUD is gone.
        UIDrawCall.ReleaseInactive();
        hudController = null;
        yield return null;
    }

    public override IHUDController GetHud()
    {
        // Null while the world is disabled.
        return hudController;
    }
}
