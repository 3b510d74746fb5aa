/*
 * Lets the player edit the hero's nickname, gender and skin and hair colors while a rotatable 3D
 * portrait previews the result. Init resolves the facades, factory and settings, then loads the
 * equipment and the current customization; gender and tab changes go through guarded setters that
 * re-dress the portrait or rebuild the pooled color grid. Edits live only in selectedCustomization
 * and the nickname input until the popup is removed, when Removing releases the portrait and
 * swatches and SaveChanges writes whatever differs from the initial values. The apply button's
 * effect tracks whether the trimmed nickname is non-empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Unity;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Users;
using Calnorex.Game.Models.HeroCustomization;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.HeroCustomization;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Utils;

public class HeroCustomizationPopup : GamePopup
{
    public UITexture CharTexture;
    public PortraitRotationDragger PortraitRotationDragger;
    public UIInput UserNickname;

    public GameObject EmptyNicknameContainer;
    public TweenColor NicknameBackColorTween;

    public Selectable MaleSelector;
    public Selectable FemaleSelector;
    public Selectable SkinSelector;
    public Selectable HairSelector;

    public UIGrid ColorsGrid;

    public TweenScale ApplyBtnFX;

    /// <summary>
    /// Invoked at most once, and only when a changed customization is saved; it is cleared right
    /// after firing.
    /// </summary>
    public Action OnChangesMade;

    private UserFacade userFacade;
    private HeroFacade heroFacade;

    private ShogunFactory shogunFactory;

    private UnitSettings unitSettings;
    private HeroCustomizationSettings heroCustomizationSettings;

    private SinglePortraitManager heroPortraitManager;
    /// <summary>
    /// Snapshots taken at load time; SaveChanges compares the edited values against them to decide
    /// what to write.
    /// </summary>
    private string initialUserNickname;
    private CustomizationInfo initialCustomization;
    private CustomizationInfo selectedCustomization;
    /// <summary>
    /// Which color list the grid shows; only SelectColorTab changes it, and it skips a tab equal to
    /// the current one.
    /// </summary>
    private HeroCustomizationColorType selectedTab;
    /// <summary>
    /// Equipment worn by the preview; when nothing was supplied through SetInitialEquipments before
    /// Init, it is filled from the hero's equipped items.
    /// </summary>
    private IEnumerable<Equipment> equipments;

    private List<PooleablePrefab> pooleables;
    /// <summary>
    /// Swatches currently in ColorsGrid; each is returned to the pool before the grid is rebuilt
    /// and again when the popup is removed.
    /// </summary>
    private List<HeroCustomizationColorItem> colors;

    //------------------ PORTAIT ------------------//

    private SingleViewPortrait HeroPortrait
    {
        get
        {
            return heroPortraitManager.Portrait;
        }
    }

    private CompositeActorViewController HeroPortraitView
    {
        get
        {
            return HeroPortrait.ActorView as CompositeActorViewController;
        }
    }

    //------------------ INIT ------------------//

    public HeroCustomizationPopup()
    {
        LayerType = PopupLayerType.UI_3D;
        CloseButtonEnabled = false;
        CloseOnBackgroundClick = false;
        BlockScreen = true;
    }

    protected override void Init()
    {
        base.Init();

        userFacade = Context.Instance.GetObject<UserFacade>("userFacade");
        heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");

        shogunFactory = Context.Instance.GetObject<ShogunFactory>("shogunFactory");

        unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
        heroCustomizationSettings = SettingsModel.Instance.GetSettings<HeroCustomizationSettings>();

        // Equipment is loaded first because LoadCustomizationInfo selects the gender, which builds
        // the portrait from equipments.
        LoadCustomizationEquipment();
        LoadCustomizationInfo();

        RefreshLocalization();

        // The effect starts off; UpdateApplyFX enables it only while the inherited initialized
        // flag is true and the nickname is valid.
        SetApplyFXEnabled(false);
    }

    /// <summary>
    /// Only takes effect if called before Init; a null value falls back to the hero's equipped
    /// items.
    /// </summary>
    public void SetInitialEquipments(IEnumerable<Equipment> equipments)
    {
        this.equipments = equipments;
    }

    private void LoadCustomizationEquipment()
    {
        if (equipments == null)
        {
            equipments = new List<Equipment>(heroFacade.GetEquippedEquipments());
        }
    }

    private void LoadCustomizationInfo()
    {
        initialUserNickname = userFacade.GetNickname();
        UserNickname.value = initialUserNickname;

        initialCustomization = heroFacade.GetCustomizationInfo();
        // Gender starts as None, so the SelectGender call below, which ignores an unchanged
        // gender, sees a change for a Male or Female hero and builds the portrait. The colors are
        // copied from the snapshot.
        selectedCustomization = new CustomizationInfo(HeroGender.None, initialCustomization.SkinColor, initialCustomization.HairColor);

        SelectGender(initialCustomization.Gender);

        SelectColorTab(HeroCustomizationColorType.Skin);
    }

    private void UpdatePortait()
    {
        // The first call creates the portrait and wires the rotation dragger to it; later calls
        // only re-dress the existing portrait with the current equipment and customization.
        if (heroPortraitManager == null)
        {
            // create portrait
            heroPortraitManager = shogunFactory.CreatePortrait(equipments, selectedCustomization, CharTexture, false);
            PortraitRotationDragger.SetPortrait(HeroPortrait);
            PortraitRotationDragger.OnPressed = OnPortraitPressed;

            // show it
            HeroPortrait.Show();
            HeroPortrait.Enabled = true;

            // reset the rotation
            PortraitRotationDragger.ResetRotation();
        }
        else
        {
            // update portrait
            shogunFactory.UpdatePortrait(HeroPortrait, equipments, selectedCustomization);
        }

        // The idle animation is replayed after both creation and update.
        AnimatePortrait("Idle");
    }

    private void OnPortraitPressed()
    {
        PortraitRotationDragger.ResetRotation(0.3f);
    }

    private void AnimatePortrait(string animationName)
    {
        HeroPortraitView.PlayAnimation(animationName, 0f, 1f, 0f);
    }

    private void SelectGender(HeroGender gender)
    {
        if (selectedCustomization.Gender != gender)
        {
            selectedCustomization.Gender = gender;

            // Both selectors are set on every change so only the one matching the chosen gender
            // shows as selected.
            MaleSelector.Selected = selectedCustomization.Gender == HeroGender.Male;
            FemaleSelector.Selected = selectedCustomization.Gender == HeroGender.Female;

            UpdatePortait();
            UpdateApplyFX();
        }
    }

    private void SelectColorTab(HeroCustomizationColorType tab)
    {
        if (selectedTab != tab)
        {
            selectedTab = tab;

            SkinSelector.Selected = selectedTab == HeroCustomizationColorType.Skin;
            HairSelector.Selected = selectedTab == HeroCustomizationColorType.Hair;

            UpdateColorsGrid();
        }
    }

    private void UpdateColorsGrid()
    {
        // recycle everything
        if (colors != null)
        {
            // Each swatch is released to the pool and removed from the front until the list is
            // empty; a new list is then built for the current tab.
            while (colors.Count > 0)
            {
                colors[0].Pooleable.Release();
                colors.RemoveAt(0);
            }
        }

        // create a item for each color
        colors = new List<HeroCustomizationColorItem>();

        HeroCustomizationColorItem selectedItem = null;
        // Definitions come from the settings dictionary of the current tab, in that dictionary's
        // enumeration order.
        IEnumerable<HeroCustomizationColorDefinition> colorDefs = selectedTab == HeroCustomizationColorType.Skin ? heroCustomizationSettings.SkinColors.Values : heroCustomizationSettings.HairColors.Values;
        foreach (var colorDef in colorDefs)
        {
            // load a prefab
            var colorGO = PrefabsPoolManager.Instance.GetPrefabInstance("Popup", "Popups/Hero/HeroCustomizationColorItem", true);
            var color = colorGO.GetComponent<HeroCustomizationColorItem>();
            color.SetInfo(this, colorDef);

            // attach and position it
            UnityUtils.AttachToParent(colorGO.transform, ColorsGrid.transform);

            // add it
            colors.Add(color);

            // mark the selected item
            if (selectedItem == null)
            {
                // The first definition equal to the current color for this tab is remembered and
                // selected once every swatch is attached.
                if (colorDef == (selectedTab == HeroCustomizationColorType.Skin ? selectedCustomization.SkinColor : selectedCustomization.HairColor))
                {
                    selectedItem = color;
                }
            }
        }

        // The newly attached swatches are laid out before the selection is applied.
        ColorsGrid.Reposition();

        ColorItemSelected(selectedItem);
    }

    private void UpdateCustomizationColors()
    {
        // Recolors the existing portrait view in place rather than rebuilding it, then refreshes
        // the apply effect.
        ShogunFactory.UpdateCustomizationColors(HeroPortraitView, selectedCustomization);
        UpdateApplyFX();
    }

    public void ColorItemSelected(HeroCustomizationColorItem selectedItem)
    {
        // Highlights only the given swatch, then stores its definition as the skin or hair color
        // according to the definition's own type, and recolors the portrait only when that value
        // actually changed.
        foreach (var color in colors)
        {
            color.Selectable.Selected = color == selectedItem;
        }

        if (selectedItem.ColorDefinition.Type == HeroCustomizationColorType.Skin)
        {
            if (selectedCustomization.SkinColor != selectedItem.ColorDefinition)
            {
                selectedCustomization.SkinColor = selectedItem.ColorDefinition;
                UpdateCustomizationColors();
            }
        }
        else
        {
            if (selectedCustomization.HairColor != selectedItem.ColorDefinition)
            {
                selectedCustomization.HairColor = selectedItem.ColorDefinition;
                UpdateCustomizationColors();
            }
        }
    }

    //----------- EVENTOS CALLBACK DESDE UNITY GUI -----------//

    public void MaleSelected()
    {
        SelectGender(HeroGender.Male);
    }

    public void FemaleSelected()
    {
        SelectGender(HeroGender.Female);
    }

    public void SkinTabSelected()
    {
        SelectColorTab(HeroCustomizationColorType.Skin);
    }

    public void HairTabSelected()
    {
        SelectColorTab(HeroCustomizationColorType.Hair);
    }

    public void NicknameChanged()
    {
        // The empty-nickname hint is shown while the trimmed input is empty.
        EmptyNicknameContainer.SetActive(!ValidateNickname());
        UpdateApplyFX();
    }

    //------------------ UPDATE ------------------//

    private void SaveChanges()
    {
        // The nickname is trimmed; an empty or unchanged name is not sent. A failed SetNickname is
        // only logged, and the customization save below still runs.
        string newName = UserNickname.value.Trim();

        if (!string.IsNullOrEmpty(newName) && initialUserNickname != newName)
        {
            OperationResult nameSetted = userFacade.SetNickname(newName);
            if (!nameSetted.Success)
            {

                Debug.Log("Error Setting name");
            }
        }

        // update customization
        if (!selectedCustomization.Equals(initialCustomization))
        {
            heroFacade.SetCustomizationInfo(selectedCustomization);

            if (OnChangesMade != null)
            {
                OnChangesMade();
                OnChangesMade = null;
            }
        }
    }

    private bool ValidateNickname()
    {
        return !string.IsNullOrEmpty(UserNickname.value.Trim());
    }

    //------------------ FX ------------------//

    private void UpdateApplyFX()
    {
        SetApplyFXEnabled(initialized && ValidateNickname());
    }

    private void SetApplyFXEnabled(bool enabled)
    {
        ApplyBtnFX.enabled = enabled;
    }

    //----------- EVENTOS CALLBACK DESDE UNITY GUI -----------//

    public void ApplyPressed()
    {
        // Closing with an empty nickname is refused here and on escape, and the warning tween
        // flashes the nickname background instead; persisting happens in Removing, not in this
        // handler.
        if (ValidateNickname())
        {
            Close();
        }
        else
        {
            ShowNicknameWarning();
        }
    }

    public override void OnEscapePressed()
    {
        if (ValidateNickname())
        {
            base.OnEscapePressed();
        }
        else
        {
            ShowNicknameWarning();
        }
    }

    private void ShowNicknameWarning()
    {
        // Resetting first restarts the color tween from its beginning even if a previous warning
        // is still playing.
        NicknameBackColorTween.ResetToBeginning();
        NicknameBackColorTween.enabled = true;
    }

    //------------------ UNITY CALLS ------------------//

    public void DoneTweeningNicknameBackground()
    {
        // Rewinds and stops the warning tween, leaving it ready for the next ShowNicknameWarning.
        NicknameBackColorTween.ResetToBeginning();
        NicknameBackColorTween.enabled = false;
    }

    //------------------ FINAL ------------------//

    protected override void Removing()
    {
        // Teardown releases the portrait and returns every swatch to the pool, then SaveChanges
        // runs last, so changes are persisted on removal rather than when Apply is pressed.
        base.Removing();

        heroPortraitManager.Remove();
        heroPortraitManager = null;

        if (colors != null)
        {
            foreach (var color in colors)
            {
                color.Pooleable.Release();
            }
            colors = null;
        }

        SaveChanges();
    }
}
