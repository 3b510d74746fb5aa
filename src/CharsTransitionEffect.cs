/*
 * A transition screen that shows one randomly drawn unit model at a chosen level, with its own
 * ambient tint and localized name, world and rarity text. Init takes facades from Context, draws a
 * code from a shared bag filled from ProfileSettings.transitionUnits, and ShowUnit picks the
 * level. It then removes any earlier view, builds the new one under a named holder and fills the
 * labels. Removing drops the view and unloads unused assets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;

public class CharsTransitionEffect : WorldTransitionEffect
{
    /// <summary>
    /// Shared by all instances, this holds codes not yet shown, so units don't repeat until the
    /// list empties and is refilled.
    /// </summary>
    private static List<string> availableCodes;

	public UnityEngine.GameObject UnitsPlaceholder;
    public LocaleFiller LocaleFiller;
    public Color AmbientLightColor = Color.white;

    private UnitFacade unitFacade;
    private ItemViewFactory viewFactory;
    private ViewSettings viewSettings;

    private ActorViewController unitView;

    public override bool RequiresContext { get { return false; } }

    protected override void Init()
    {
        base.Init();

        unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
        viewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
        viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();

        int unitCode = GetUnitCode();

        ShowUnit(unitCode);
    }

    private int GetUnitCode()
    {
        if (availableCodes == null || availableCodes.Count == 0)
        {
            // This expects comma-separated integers; e.g. "3,7,9" gives three codes, and each draw
            // removes one, so three transitions use them all.
            availableCodes = new List<string>(ProfileSettings.transitionUnits.Split(','));
        }

        var code = availableCodes[RandomUtils.Default.Range(0, availableCodes.Count)];
        availableCodes.Remove(code);

        // int.Parse throws FormatException on an entry that is not an integer, such as an empty
        // one from a trailing comma.
        return int.Parse(code);
    }

    private void ShowUnit(int unitCode)
    {
        bool hasLeveler = unitFacade.HasLeveler(unitCode);
        int maxLevel = hasLeveler ? unitFacade.GetMaxLevel(unitCode) : unitFacade.GetUnitViewLevel(unitCode);
        // Units with a leveler get a random level from Range(1, maxLevel + 1); others always show
        // their view level.
        int unitLevel = hasLeveler ? RandomUtils.Default.Range(1, maxLevel + 1) : unitFacade.GetUnitViewLevel(unitCode);

        ShowUnit(unitCode, unitLevel);
    }

    private void ShowUnit(int unitCode, int unitLevel)
    {
        // Any previous view is dropped before the next one is built.
        RemoveUnit();

        var viewDefinition = viewSettings.GetViewDefinition(unitCode);
        var unitDefinition = unitFacade.GetUnitDefinition(unitCode);

        CreateUnitView(unitCode, unitLevel, viewDefinition);
        UpdateUnitInfo(unitCode, viewDefinition, unitDefinition);
    }

	private void CreateUnitView(int unitCode, int unitLevel, ViewDefinition viewDefinition)
	{
	    // This stops a PauseParticlesDelayed coroutine still waiting on an earlier view.
	    StopAllCoroutines();

		// The holder child is looked up by the lowercased HolderName.
		var holder = UnitsPlaceholder.transform.FindChild(viewDefinition.HolderName.ToLower());

		unitView = viewFactory.GetActorView(
			viewDefinition.GetFullPrefabPath(-1),
			viewDefinition.TransitionAnimator,
			UnitFacade.GetLocalVars(unitLevel, Team.Blue, null));

		unitView.transform.AttachToParent(holder);
		unitView.gameObject.transform.localPosition = Vector3.zero;
		unitView.gameObject.transform.localRotation = Quaternion.identity;
        unitView.gameObject.SetLayerRecursively("UI");

	    // Particles can only be paused after the view reports Initialized, which is polled once
	    // per frame.
	    StartCoroutine(PauseParticlesDelayed());
        this.SetAmbientLight(AmbientLightColor);
    }

    private IEnumerator PauseParticlesDelayed()
    {
        while (!unitView.Initialized)
        {
            yield return null;
        }

        var particles = unitView.GetComponentInChildren<ParticleSystem>();
        if (particles != null)
        {
            particles.Pause(true);
        }
    }

    private void SetAmbientLight(Color color)
    {
        // This switches every material under the mesh container to its " Ambient" shader variant,
        // then tints each one through the _Ambient property.
        var materials = unitView.MeshContainer.ChangeShaderVersionRecursively(" Ambient");

        foreach (var material in materials)
        {
            material.SetColor("_Ambient", color);
        }
    }

	private void UpdateUnitInfo(int code, ViewDefinition viewDefinition, UnitDefinition unitDefinition)
	{
		var gameItemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
		RarityCategory rarityCategory = gameItemFacade.GetRarityCategory(code);

        // These keys are what LocaleFiller fills in: the view's name, the unit's world and its
        // rarity category's name.
        var fillData = new Dictionary<string, object>();
        fillData["unitName"] = viewDefinition.Name;
        fillData["worldId"] = unitDefinition.WorldId;
        fillData["rarityType"] = rarityCategory.Name;
        this.LocaleFiller.Refresh(fillData);
	}

	private void RemoveUnit()
	{
		if(unitView != null)
		{
			unitView.Remove();
		}
	}

	protected override void Removing()
	{
		RemoveUnit ();
	    // Runs after the view is removed, so its assets are no longer referenced and can be
	    // unloaded.
	    Resources.UnloadUnusedAssets();
		base.Removing();
	}
}
