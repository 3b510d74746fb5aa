/*
 * Sets up and tears down the sea-combat scene. Enable attaches the HUD prefab to the HUD panel,
 * preloads projectile and effect prefabs, activates the scene content, and after three
 * end-of-frame waits gives the mission data to SeaCombatManager and starts the combat. Disable
 * removes the HUD, clears the hidden panel, deactivates the content and releases inactive NGUI
 * draw calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.World;
using Calnorex.Game.Facades.Ships;
using Calnorex.Game.Models.Ships;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.ViewControllers.Sea;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Ships;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Game.Settings.Views;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Models.Views.Definitions;

public class SeaCombatWorld : AbstractWorld
{
    public SeaCombatHUDController hudController = null; 
    public LayerManager layerManager;

    public List<GameObject> worldContent;

    public SeaCameraFollow cameraController;

    public SeaCombatWorld()
    {
        // The world's name comes from GameMode.SeaCombat, so it matches that mode's name.
        this.NameId = GameMode.SeaCombat.Name;
    }

    public override ICameraController GetCamera()
    {
        return cameraController;
    }

    IEnumerator WaitToPrepareCombat(System.Object param) {
        // A param that is not a MissionData becomes null here, and the manager then receives no
        // mission.
        var missionData = param as MissionData;
        // Waits three end-of-frame points before starting the combat.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        SeaCombatManager seaCombatManager = Context.Instance.GetObject<SeaCombatManager>("seaCombatManager");
        seaCombatManager.missionData = missionData;
        seaCombatManager.StartCombat(); 
    }

    /// <summary>
    /// Every entry in worldContent must be non-null, or the loop throws.
    /// </summary>
    void SetWorldContentEnabled(bool enabled)
    {
        foreach (GameObject content in worldContent)
        {
            content.SetActive(enabled);
        }
    }

    public override IEnumerator Enable(object param)
    {
        //preload all cannon materials
        Transform tr = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<Transform>("GamePrefabs/UI/SeaCombatHUD"));
        tr.AttachToParent (CameraControllerProxy.Instance.GetLayerManager ().hudPanel.transform);
        hudController = tr.GetComponent<SeaCombatHUDController>();

        // Loads each listed prefab, renders it once in full and then clears the preloader's cache.
        var prefabPreloader = new Calnorex.Commons.Unity.PrefabsPreloader();
        prefabPreloader.Load(new List<String>() {
            "GamePrefabs/SeaCombat/Projectiles/cannonBall",
            "GamePrefabs/SeaCombat/FX/CannonShoot",	
            "GamePrefabs/SeaCombat/Projectiles/mine",
            "GamePrefabs/SeaCombat/Projectiles/fireBullet",
            "GamePrefabs/SeaCombat/FX/CannonHit",
            "GamePrefabs/SeaCombat/FX/ShipSmoke",
            "GamePrefabs/SeaCombat/FX/SailFire",
            "GamePrefabs/SeaCombat/Projectiles/rubbish",
            "GamePrefabs/SeaCombat/FX/CFX_Splash",
            "GamePrefabs/SeaCombat/FX/shipTrail"
        });
        prefabPreloader.UpdateRenderFull ();
        prefabPreloader.ClearCache ();

        hudController.EnableHud();
        SetWorldContentEnabled(true);
        // Enable finishes only after StartCombat has been called on the manager.
        yield return StartCoroutine(WaitToPrepareCombat(param));

    }

    public override IEnumerator Disable(object param)
    {
        if (hudController != null)
        {
            hudController.DisableHud();
            // Removes every child of the not-visible panel along with the HUD.
            CameraControllerProxy.Instance.GetLayerManager().NotVisiblePanel.transform.DestroyChildren();
            UnityEngine.Object.Destroy(hudController.gameObject);
            hudController = null;
        }
        SetWorldContentEnabled(false);

        UIDrawCall.ReleaseInactive();
        yield return null;
    }

    public override IHUDController GetHud()
    {
        return hudController;
    }
}
