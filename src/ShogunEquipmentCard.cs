/*
 * Card model for one piece of shogun equipment, holding its display names, category, cost, unlock
 * level and stock state. Create fills a new card from an equipment definition and a view
 * definition; the view's Name becomes both ItemName and the card Id. GetLocReplaceObject turns the
 * card into localization values.
 */
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Units.Definitions;

public class ShogunEquipmentCard : ICard
{
    public string ViewPrefab
    {
        get
        {
            return "Popups/Shogun/ShogunEquipmentCard";
        }
    }

    /// <summary>
    /// Id equals ItemName, so two cards built from view definitions with the same Name share an Id.
    /// </summary>
    public string Id
    {
        get
        {
            return this.ItemName;
        }
    }

    public ShogunPopupEquipment Popup { get; protected set; }

    public EquipmentDefinition EquipmentDef { get; protected set; }

    public string ItemName { get; protected set; }

    public string IconName { get; protected set; }

    public string IconAtlas { get; protected set; }

    public string Category { get; protected set; }

    public bool Legendary { get; protected set; }

    public ItemInfo CostInfo { get; protected set; }

    public int? UnlockLevel { get; protected set; }

    public bool Equipped { get; protected set; }

    public bool InStock { get; protected set; }

    public bool ComingSoonLocked { get; protected set; }

    public static ShogunEquipmentCard Create(ShogunPopupEquipment popup,
        EquipmentDefinition equipmentDef,
        ViewDefinition viewDefinition,
        int equipmentLevel,
        bool legendary,
        bool equipped,
        bool inStock,
        ItemInfo costInfo,
        int? unlockLevel,
        bool comingSoonLocked)
    {
        ShogunEquipmentCard card = new ShogunEquipmentCard();
        card.Popup = popup;
        card.EquipmentDef = equipmentDef;
        card.SetViewDefinition(viewDefinition);
        // Category stays null when the equipment definition has no CategoryMod.
        card.Category = equipmentDef.CategoryMod != null ? equipmentDef.CategoryMod.Name : null;
        card.Legendary = legendary;
        card.CostInfo = costInfo;
        card.UnlockLevel = unlockLevel;
        card.SetStateInfo(equipped, inStock);
        card.ComingSoonLocked = comingSoonLocked;
        return card;
    }

    /// <summary>
    /// This method is public, so the equipped and stock flags can change after creation without
    /// rebuilding the card.
    /// </summary>
    public void SetStateInfo(bool equipped, bool inStock)
    {
        this.Equipped = equipped;
        this.InStock = inStock;
    }

    protected void SetViewDefinition(ViewDefinition viewDefinition)
    {
        this.ItemName = viewDefinition.Name;
        this.IconName = viewDefinition.IconName;
        this.IconAtlas = viewDefinition.AtlasName;
    }

    public virtual Dictionary<string, object> GetLocReplaceObject()
    {
        // itemName is always present; buyCost and unlockLevel appear only when set. A card costing
        // 200 with no unlock level yields itemName and buyCost = 200.
        Dictionary<string, object> replaceObj = new Dictionary<string, object>();
        replaceObj.Add("itemName", this.ItemName);
        if (this.CostInfo != null)
        {
            replaceObj.Add("buyCost", this.CostInfo.quantity);
        }
        if (this.UnlockLevel.HasValue)
        {
            replaceObj.Add("unlockLevel", this.UnlockLevel.Value);
        }
        return replaceObj;
    }
}
