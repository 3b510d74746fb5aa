/*
 * The world for the combat game mode. Enabling it builds the combat HUD, turns on the scene
 * content and hands a mission to CombatManager; disabling it takes these down again. Enable runs
 * as a coroutine and waits a few frames. It then builds mission data from either a custom combat
 * name or a MissionData object before calling PrepareCombatWorld.
 */
#region using

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.World;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Game.Settings.Combat;

#endregion

public class CombatWorld : AbstractWorld
{
    private CombatHUDController hudController;
    /// <summary>
    /// Looked up from the injection context on every access, not cached.
    /// </summary>
    private CombatManager combatManager			{ get { return Context.Instance.GetObject<CombatManager>("combatManager"); } }	
    public List<GameObject> worldContent;
	private ICameraController cameraController;    	

    public CombatWorld()
    {
    	NameId = Calnorex.Commons.Models.Views.Game.GameMode.Combat.Name;
    }

    public override ICameraController GetCamera()
    {
		return cameraController;
    }

	/// <summary>
	/// GetCamera returns null until this has been called.
	/// </summary>
	public void SetCamera(CombatCameraController cameraController)
    {
		this.cameraController = cameraController;
	}

    public override IEnumerator Enable(object param)
    {
        var tr = Object.Instantiate(AssetsManager.LoadPrefab<Transform>("GamePrefabs/UI/CombatHUD"));
        tr.AttachToParent(CameraControllerProxy.Instance.GetLayerManager().hudPanel.transform);
        hudController = tr.GetComponent<CombatHUDController>();
        hudController.EnableHud();
        SetWorldContentEnabled(true);

		// Enable finishes only after mission preparation has finished.
		yield return StartCoroutine (WaitToPrepareCombat(param));
    }

	private IEnumerator WaitToPrepareCombat(object param) {
		// Preparation starts three frames after the HUD was created.
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}

		MissionData missionData = null;
		CustomCombatDefinition combatDef = null;
		// param must be a combat name string or a MissionData; any other type fails the cast
		// below. A MissionData whose mission code matches a custom combat gets that definition
		// attached.
		if (param is string)
        {
        	var combatName = (string)param;
        	combatDef = SettingsModel.Instance.GetSettings<CustomCombatSettings>().GetCustomCombat(combatName);
        	missionData = new MissionData(combatDef);
        }
        else
        {
            missionData = (MissionData)param;
			combatDef = SettingsModel.Instance.GetSettings<CustomCombatSettings>().GetCustomCombat(missionData.MissionCode.ToString());
			if (combatDef != null) {
				missionData.SetCustomCombatDef(combatDef);
			}
        }

	    yield return StartCoroutine(combatManager.PrepareCombatWorld(missionData));
	}

    public override IEnumerator Disable(object param)
    {
    	combatManager.DisableWorld();
        SetWorldContentEnabled(false);

        if (hudController != null)
        {
            // Children of the not-visible panel are destroyed along with the HUD, and inactive UI
            // draw calls are released afterwards.
            CameraControllerProxy.Instance.GetLayerManager().NotVisiblePanel.transform.DestroyChildren();
            Object.Destroy(hudController.gameObject);
            hudController = null;
        }
        UIDrawCall.ReleaseInactive();
        yield return null;
    }

    private void SetWorldContentEnabled(bool enabled)
    {
        // Null entries in worldContent are skipped.
        foreach (GameObject content in worldContent)
        {
            if (content != null)
            {
                content.SetActive(enabled);
            }
        }
    }

    public override IHUDController GetHud()
    {
        return hudController;
    }
}
