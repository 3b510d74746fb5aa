/*
 * Shows another player's hero in a 3D popup: its equipment grid, category icon, localized stats
 * and a 3D portrait the player can rotate. SetOpponentHeroInfo must be called before Init, because
 * Init reads the hero unit to build the grid, icon and portrait. While this popup is in front it
 * hides the current world's camera object. It turns that camera back on when the popup moves to
 * the background or is removed. Choosing an item's info opens an equipment info popup over this
 * one. Escape dismisses that info popup first, and removal closes it too.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Models.Units;

public class OpponentHeroPopup : GamePopup, IHeroPopup
{
    public UITexture CharTexture;
    public UISprite CategoryIcon;
    public UIGrid EquipmentsGrid;
    public PortraitRotationDragger PortraitRotationDragger;

    private HeroFacade heroFacade;
    private ShogunFactory shogunFactory;
    private WorldSwitcher worldSwitcher;
    private PopupManager popupManager;

    /// <summary>
    /// Set only through SetOpponentHeroInfo. Init dereferences it, so it must be set first.
    /// </summary>
    private Unit heroUnit;
    /// <summary>
    /// Created in CreatePortait and removed and nulled in Removing. The portrait properties below
    /// are valid only between those two calls.
    /// </summary>
    private SinglePortraitManager heroPortraitManager;

    private HeroEquipmentInfoPopup equipmentInfoPopup;

    public OpponentHeroPopup()
    {
        LayerType = PopupLayerType.UI_3D;
        BlockScreen = true;
        CloseButtonEnabled = false;
        CloseOnBackgroundClick = false;
    }

    private SingleViewPortrait HeroPortrait { get { return heroPortraitManager.Portrait; } }

    /// <summary>
    /// The `as` cast gives the composite actor view used for looping and stopping named animations.
    /// </summary>
    private CompositeActorViewController HeroPortraitView { get { return this.HeroPortrait.ActorView as CompositeActorViewController; } }

    protected override void Init()
    {
        base.Init();
        // The services are looked up by name from the injection context. They must be resolved
        // before LoadHeroInfo and CreatePortait use them.
        heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
        shogunFactory = Context.Instance.GetObject<ShogunFactory>("shogunFactory");
        worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
        popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
        RemoveEquipmentInfoPopup();
        LoadHeroInfo();
        CreatePortait();
        AnimatePortrait("Idle");
        UpdateLocalizationInfo();

        // The world camera is hidden while this popup is in front. BringToBackground and Removing
        // show it again.
        SetWorldVisibility(false);
    }

    public void SetOpponentHeroInfo(Unit opponentHero)
    {
        heroUnit = opponentHero;
    }

    private void LoadHeroInfo()
    {
        FillItemsGrid();
        CategoryIcon.spriteName = heroUnit.CategoryMod.Name + "Icon";
    }

    private void CreatePortait()
    {
        // The portrait is built from the hero's equipment and customization and rendered into
        // CharTexture.
        this.heroPortraitManager = this.shogunFactory.CreatePortrait(this.heroUnit.Equipments,
            this.heroUnit.Customization, this.CharTexture, false);

        // The dragger needs the portrait before ResetRotation, or its reset is skipped because it
        // has no portrait.
        this.PortraitRotationDragger.SetPortrait(this.HeroPortrait);
        this.PortraitRotationDragger.OnPressed = this.OnPortraitPressed;
        this.HeroPortrait.Show();
        this.HeroPortrait.Enabled = true;
        this.PortraitRotationDragger.ResetRotation();
    }

    private void FillItemsGrid()
    {
        foreach (var equipment in heroUnit.Equipments)
        {
            // Each equipment piece becomes a grid item that uses the hero's level. The popup
            // itself is passed in as the owner.
            var itemInfo = new HeroItemInfo(equipment.Definition, heroUnit.Level, false, true, false, true);
            var objPopupItem = HeroPopupItem.Create(this, itemInfo);
            UnityUtils.AttachToParent(objPopupItem.transform, this.EquipmentsGrid.transform);
        }

        // The grid is repositioned once, after every item is attached, so it lays them all out in
        // one pass.
        this.EquipmentsGrid.Reposition();
    }

    /// <summary>
    /// Selecting an opponent's item has no effect. Only the info action does something.
    /// </summary>
    public void ItemSelected(HeroPopupItem item)
    {
    }

    public void ItemInfoSelected(HeroPopupItem item)
    {
        // The reference is kept so that Escape and Removing can close this info popup later.
        this.equipmentInfoPopup = HeroEquipmentInfoPopup.Create(null, item, heroUnit.Customization);
        this.popupManager.Show(this.equipmentInfoPopup, PopupShowOption.Over);
    }

    private void OnPortraitPressed()
    {
        // A tap eases the portrait back toward its initial rotation and plays the "Action"
        // animation.
        this.PortraitRotationDragger.ResetRotation(0.3f);
        this.HeroPortrait.ActorView.PlayAnimation("Action", 0.1f);
    }

    private void AnimatePortrait(string animationName)
    {
        this.HeroPortraitView.PlayAnimation(animationName, default(float), 1, default(float));
    }

    private void StopAnimation()
    {
        this.HeroPortraitView.StopAnimation();
    }

    private void UpdateLocalizationInfo()
    {
        // The hero's own localization values are applied first, then shogunLevel is added.
        // RefreshLocalization then redraws the text with all of them.
        this.SetReplaceValues(this.heroUnit.GetLocalizationObj());
        this.SetReplaceValue("shogunLevel", this.heroUnit.Level);
        this.RefreshLocalization();
    }

    public override void BringToBackground()
    {
        base.BringToBackground();

        SetWorldVisibility(true);
    }

    public override void BringToForeground()
    {
        base.BringToForeground();

        SetWorldVisibility(false);
    }

    private void SetWorldVisibility(bool visible)
    {
        var cameraController = this.worldSwitcher.CurrentWorld.GetCamera();
        
        // The check compares through Component, so Unity's overloaded null test treats a destroyed
        // camera controller as missing.
        if (cameraController as Component != null)
            cameraController.GetCamera().gameObject.SetActive(visible);
    }

    public override void OnEscapePressed()
    {
        // Escape closes the info popup if it is showing over this one. Only otherwise does it fall
        // through to the base behaviour.
        if (CloseOnEscapePressed && IsShowing && equipmentInfoPopup != null && equipmentInfoPopup.IsShowing)
            RemoveEquipmentInfoPopup();
        else
            base.OnEscapePressed();
    }

    private void RemoveEquipmentInfoPopup()
    {
        if (equipmentInfoPopup != null)
        {
            this.equipmentInfoPopup.Close();
            equipmentInfoPopup = null;
        }
    }

    protected override void Removing()
    {
        base.Removing();
        // The portrait is removed and the info popup is closed before the world camera comes back.
        // This leaves no portrait or overlay behind once the world is visible.
        heroPortraitManager.Remove();
        heroPortraitManager = null;
        RemoveEquipmentInfoPopup();
        SetWorldVisibility(true);
    }
}
