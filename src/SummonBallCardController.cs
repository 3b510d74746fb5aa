/*
 * Drives one reward card. SetData fills in its index, icon and rarity-coloured level stars, and a
 * tap or a call to Show flips it face up. A flip spawns the flip effect, plus a rarity effect for
 * any rarity other than Common. It then reverses the rotation tween and reports the card's index
 * through OnPress. While the card is enabled, its idle animation starts at a random offset.
 */
using System;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Commons.Managers.Sounds;

public class SummonBallCardController : Actor
{
    private int idx;
    public int Idx { get { return idx; } }
    public GameObject CardStarPrefab;
    public UIGrid StarsHolder;
    public UISprite Icon;
    public Transform FlipFXHolder;
    public Transform TapFXHolder;
    public GameObject FlipFxPrefab;
    public GameObject TapFxPrefab;
    private GameItemFacade itemFacade;
    private RarityCategory rarity;
    private int unitCode;
    public int UnitCode { get { return unitCode; } }

    private bool showingFront;
    public bool Shown { get { return showingFront; } }

    public Action<int> OnPress;

    protected override void Init()
    {
        base.Init();
    }
    private void OnEnable()
    {
        StartIdle();
    }

    private void StartIdle()
    {
        // Starting 1 to 3 seconds into the idle clip keeps cards that are enabled on the same
        // frame out of step.
        var idleTime = RandomUtils.Default.Range(1f, 3f);
        GetComponent<Animator>().PlayInFixedTime("CardIdle", 0, idleTime);
    }

    /// <summary>
    /// The level argument is passed to CreateLevelStars, which builds the stars.
    /// </summary>
    public void SetData(int unitCode, int cardIdx, int level)
    {
        idx = cardIdx;
        this.unitCode = unitCode;

        var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        ViewDefinition viewDef = viewSettings.GetViewDefinition(unitCode);
        NGUIUtils.ChangeSprite(Icon, viewDef.AtlasName, viewDef.IconName);
        itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        rarity = itemFacade.GetRarityCategory(unitCode);
        CreateLevelStars(level, rarity);
    }

    private void CreateLevelStars(int level, RarityCategory rarity)
    {
        // A level of 3 adds three stars, each using the sprite rarity.Id + "Star"; a level of zero
        // or less adds none. Setting repositionNow makes the grid lay the stars out.
        for (var i = 0; i < level; ++i)
        {
            var starGO = Instantiate(CardStarPrefab) as GameObject;
            starGO.transform.AttachToParent(StarsHolder.transform);

            var star = starGO.GetComponentByName<UISprite>("star");
            star.spriteName = rarity.Id + "Star";
        }
        StarsHolder.repositionNow = true;
    }

    void OnMouseUpAsButton()
    {
        SpawnTapFx();
        // The tap effect plays on every tap, but the flip happens only on the first; later taps on
        // a shown card do nothing more.
        if (!showingFront)
        {
            Show();
        }
    }

    public void Show()
    {
        unitCode = unitCode;
        FlipToFront();
    }

    private void FlipToFront()
    {
        SpawnFlipFx();
        // Rarities are compared by Name, so every category other than Common gets the extra
        // effect.
        if (rarity.Name != RarityCategory.Common.Name)
        {
            SpawnRarityFx();
        }
        showingFront = true;
        GetComponent<TweenRotation>().PlayReverse();

        // OnPress is called with no null check, so it must be assigned before the card can flip.
        OnPress(Idx);
    }
    private void SpawnTapFx()
    {
        var tapFx = Instantiate(TapFxPrefab) as GameObject;
        tapFx.transform.AttachToParent(TapFXHolder);
    }

    private void SpawnFlipFx()
    {
        var prefab = Instantiate(FlipFxPrefab) as GameObject;
        prefab.transform.AttachToParent(FlipFXHolder);
    }

    private void SpawnRarityFx()
    {
        // The path embeds the rarity name: a Legendary card loads
        // GamePrefabs/SummonBalls/CardLegendaryFx. The effect is attached under TapFXHolder.
        var path = "GamePrefabs/SummonBalls/Card" + rarity.Name + "Fx";
        var fx = Instantiate(AssetsManager.LoadPrefab<GameObject>(path)) as GameObject;
        fx.transform.AttachToParent(TapFXHolder);
    }
}
