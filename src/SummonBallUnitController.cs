/*
 * Presents the unit behind one card. SetData resolves the item facade and sound manager, reads the
 * unit's rarity and preloads the prefabs. SpawnUnit then runs a timed sequence: an appearance
 * effect, the unit model, sounds, a place effect and, for non-Common rarities, a localized rarity
 * banner. RemoveUnit destroys the unit, place and text objects and plays a rarity-specific collect
 * effect. Every asset path ends in the rarity name, so each rarity needs its own set of prefabs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Users;


public class SummonBallUnitController : Actor
{
    private const string UNIT_FX_SUFFIX = "SummonBall";

    private bool spawnCompleted;
    public bool SpawnCompleted { get { return spawnCompleted; } }
    /// <summary>
    /// Most of these fields first hold loaded prefabs and are later overwritten with their
    /// instances, so SetData must run before SpawnUnit.
    /// </summary>
    private GameObject unitGO, destroyFX, spawnFX, textGO, textInFX, placeGO;
    private int unitCode;
    private GameItemFacade itemFacade;
    private SoundManager SoundManager;

    public Transform TextHolder;
    private bool shown;
    public bool Shown { get { return shown; } }

    public Transform LegendaryFxHolder;
    public GameObject LegendaryFXPrefab;
    public Animator CameraAnimator;
    private RarityCategory rarity;

    protected override void Init()
    {
        base.Init();
    }

    public void SetData(int unitCode)
    {
        this.unitCode = unitCode;
        itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        this.SoundManager = Context.Instance.GetObject<SoundManager>("soundManager");
        rarity = itemFacade.GetRarityCategory(unitCode);


        PreloadPrefabs();
    }

    private void PreloadPrefabs()
    {
        // Loading happens up front, so spawning only instantiates. textInFX and textGO stay null
        // for Common units.
        unitGO = GetUnitPrefab(unitCode);
        placeGO = AssetsManager.LoadPrefab<GameObject>(GetUnitPlaceFXName(unitCode));
        spawnFX = AssetsManager.LoadPrefab<GameObject>(GetUnitAppearanceFXName(unitCode));
        destroyFX = AssetsManager.LoadPrefab<GameObject>(GetUnitRemoveFXName());

        if(rarity.Name != RarityCategory.Common.Name)
        {
            textInFX = AssetsManager.LoadPrefab<GameObject>(GetUnitTextFXName(unitCode));
            textGO = AssetsManager.LoadPrefab<GameObject>(GetTextPath());
        }
    }

    public void SpawnUnit()
    {
        // The shown flag is set before the coroutine starts, so a second call on the same frame is
        // already rejected.
        if (shown)
            return;

        shown = true;
        StartCoroutine(SpawningUnit(unitCode));
    }

    public void RemoveUnit()
    {
        StartCoroutine(RemovingUnit());
    }

    private IEnumerator RemovingUnit()
    {
        Destroy(unitGO);
        Destroy(placeGO);

        // textGO is null for Common units, and destroyFX is checked the same way before it is
        // instantiated under this controller.
        if (textGO != null)
        {
            Destroy(textGO);
        }
        
        if (destroyFX != null)
        {
            destroyFX = Instantiate(destroyFX) as GameObject;
            destroyFX.transform.AttachToParent(transform);
        }


        yield return null;
    }

    private IEnumerator SpawningUnit(int unitCode)
    {
        // Timeline: the appearance effect at 0 s; the unit, the legendary shake and the rarity
        // sound at 0.2 s; SpawnCompleted, the voice and the place effect at 0.4 s; the rarity text
        // at about 0.7 s.
        spawnCompleted = false;
        spawnFX = Instantiate(spawnFX) as GameObject;
        spawnFX.transform.AttachToParent(transform);

        yield return new WaitForSeconds(0.2f);

        CreateUnitGO(unitCode);
        ShakeCamera();
        // The sound name is the prefix followed by the rarity name, for example
        // SummonBallLegendary.
        SoundManager.PlaySound(UNIT_FX_SUFFIX + rarity.Name);

        yield return new WaitForSeconds(0.2f);
        // This is set before the place effect and text, so a caller waiting on SpawnCompleted can
        // move on while this unit finishes.
        spawnCompleted = true;

        if (rarity.Name != RarityCategory.Common.Name)
        {
            SoundManager.PlaySound(rarity.Name + "Voice");
        }

        placeGO = Instantiate(placeGO) as GameObject;
        placeGO.transform.AttachToParent(transform);
        
        yield return new WaitForSeconds(0.3f);

        CreateRarityText();
    }
    

    private void CreateUnitGO(int unitCode)
    {
        unitGO = Instantiate(unitGO) as GameObject;

        var unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
        var viewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
        ViewDefinition viewDef = GetUnitViewDefinition(unitCode);
        // The animator is replaced with one composed from the portrait animator, the unit's level
        // and the Blue team, with ".controller" passed along.
        viewFactory.ReplaceAnimator(unitGO, UnitFacade.GetComposedData(viewDef.PortraitAnimator, unitFacade.GetUnitLevel(unitCode), Team.Blue), ".controller");
        unitGO.transform.AttachToParent(transform);

        var actor = unitGO.GetComponent<ActorViewController>();
        actor.PlayAnimation("CardIntro");
    }

    private void CreateRarityText()
    {
        if (rarity.Name != RarityCategory.Common.Name)
        {


            textInFX = Instantiate(textInFX) as GameObject;
            textInFX.transform.AttachToParent(TextHolder);

            textGO = Instantiate(textGO) as GameObject;
            textGO.transform.AttachToParent(TextHolder);

            LocaleFiller localeFiller = textGO.GetComponent<LocaleFiller>();
            var dictionary = new Dictionary<string, object>();
            // rarityType is the key the LocaleFiller is refreshed with, which carries the rarity
            // name into the banner.
            dictionary.Add("rarityType", rarity.Name);
            localeFiller.Refresh(dictionary);
        }
    }

    /// <summary>
    /// Every path helper builds on rarity.Name, so rarity must already be set by SetData when they
    /// are called.
    /// </summary>
    private string GetUnitRemoveFXName()
    {
        return "GamePrefabs/SummonBalls/CollectFx" + rarity.Name;
    }

    private string GetTextPath()
    {
        return "GamePrefabs/SummonBalls/TextsAnim/RarityText" + rarity.Name;
    }

    private string GetUnitPlaceFXName(int code)
    {
        return "GamePrefabs/SummonBalls/PlaceFX" + rarity.Name;
    }

    private string GetUnitAppearanceFXName(int code)
    {
        return "GamePrefabs/SummonBalls/AppearanceFX" + rarity.Name;
    }

    private string GetUnitTextFXName(int code)
    {
        return "GamePrefabs/SummonBalls/TextsAnim/In"+rarity.Name;
    }

    private string GetUnitTextOutFXName(int code)
    {
        return "GamePrefabs/SummonBalls/TextsAnim/Out" + rarity.Name;
    }

    private void ShakeCamera()
    {
        // Only a Legendary unit gets the extra effect and the cameraShake animation on
        // CameraAnimator.
        if (rarity.Name == RarityCategory.Legendary.Name)
        {
            var fx = Instantiate(LegendaryFXPrefab) as GameObject;
            fx.transform.AttachToParent(LegendaryFxHolder);
            CameraAnimator.Play("cameraShake");
        }
    }

    private ViewDefinition GetUnitViewDefinition(int code)
    {
        var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        var viewDef = viewSettings.GetViewDefinition(code);
        return viewDef;
    }

    private GameObject GetUnitPrefab(int code)
    {
        var unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
        ViewDefinition viewDef = GetUnitViewDefinition(code);
        // The prefab path is the view definition's full path composed with the unit's level and
        // the Blue team, so a unit's model can vary with its level.
        var equipedPortraitName = UnitFacade.GetComposedData(viewDef.GetFullPrefabPath(-1), unitFacade.GetUnitLevel(code), Team.Blue);

        return AssetsManager.LoadPrefab<GameObject>(equipedPortraitName);
    }
}
