/*
 * Shows one equipped item inside a shogun popup: its icon, an optional category badge and stats
 * from its level definition. Create loads the prefab and assigns the popup and Equipment, which
 * Init later reads to fill the view. The change button appears only for the user's own shogun and
 * hands the item back to the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils.View;

public class ShogunPopupItem : Actor
{
    public LocaleFiller LocaleFiller;

    public UISprite Icon;
    public GameObject CategoryContainer;
    public UISprite CategoryIcon;
    public GameObject ChangeItemBtn;

    private ShogunPopup popup;

    private ViewDefinition viewDefinition;

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    public static ShogunPopupItem Create(ShogunPopup popup, Equipment equipment)
    {
        var loader = UnityUtils.LoadPrefab("Popups/Shogun/ShogunPopupItem");
        var item = loader.GetComponent<ShogunPopupItem>();
		
		item.popup = popup;
        item.Equipment = equipment;
		
		return item;
    }
    
    public Equipment Equipment { get; private set; }
    private bool HasCategory
    {
        get { return Equipment.Definition.CategoryMod != null;}
    }

    protected override void Init()
    {
        base.Init();

        var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        viewDefinition = viewSettings.GetViewDefinition(Equipment.Definition.Code);

        NGUIUtils.ChangeSprite(Icon, viewDefinition.AtlasName, viewDefinition.IconName);

        // CategoryContainer is optional in the prefab; when present, the badge sprite is the
        // CategoryMod name plus Icon, so a mod named heavy uses heavyIcon.
        if (CategoryContainer != null)
        {
            CategoryContainer.SetActive(HasCategory);

            if (HasCategory)
            {
                CategoryIcon.spriteName = Equipment.Definition.CategoryMod.Name + "Icon";
            }
        }

        ChangeItemBtn.SetActive(popup.IsUserShogun);

        UpdateLocalization();
    }

    /// <summary>
    /// Builds the values LocaleFiller puts into the item's texts. Damage and critical show -- when
    /// the item has no base attack, and defenses are added as raw values, not strings.
    /// </summary>
    private void UpdateLocalization()
    {
        var equipmentInfo = new Dictionary<string, object>();

        var quipmentLevelStatsDefinition = Equipment.LevelStatsDefinition;

        var attackDef = quipmentLevelStatsDefinition.GetAttackDefinition("base");

        equipmentInfo.Add("itemName", viewDefinition.Name);
        equipmentInfo.Add("minDamage", attackDef != null ? attackDef.GetMinDamage().ToString() : "--");
        equipmentInfo.Add("maxDamage", attackDef != null ? attackDef.GetMaxDamage().ToString() : "--");
        equipmentInfo.Add("critical", attackDef != null ? attackDef.CriticalChance.ToString() : "--");
        equipmentInfo.Add("health", quipmentLevelStatsDefinition.Hp.ToString());
        equipmentInfo.Add("physicalDefense", quipmentLevelStatsDefinition.Resistances.Physical.Value);
        equipmentInfo.Add("magicalDefense", quipmentLevelStatsDefinition.Resistances.Magic.Value);

        LocaleFiller.Refresh(equipmentInfo);
    }
  
    #region UI events
    /// <summary>
    /// Passes this item's equipment to the popup.
    /// </summary>
    public void ChangeItemPressed()
    {
		popup.ChangeItemPressed(Equipment);
    }
    #endregion
}
