/*
 * One equipment row of ShipPopup. It is created from a loaded prefab with its popup, equipment and
 * lock flag, and it shows icon, name and cost. It offers buying through the ship facade, and on a
 * successful purchase it asks the popup to refresh the ship view.
 */
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Ships;

public class ShipPopupItem : Actor
{    
    private bool locked;
    private ShipPopup popup;

    public static ShipPopupItem Create(ShipPopup popup, ShipEquipment equipment, bool locked)
    {
        var prefab      = UnityUtils.LoadPrefab("Popups/SeaCombat/ShipPopupItem");
        var item        = prefab.GetComponent<ShipPopupItem>();
        item.popup      = popup;
        item.locked     = locked;
        item.Equipment  = equipment;
        return item;
    }
	
    public ShipEquipment Equipment
    {
        get;
        private set;
    }	

    protected override void Init()
    {
        base.Init();

        UnityUtils.GetComponentInChildren<UISprite>(gameObject, "icon").spriteName   = this.Equipment.IconName;

        // Three display states: an equipped item shows only the check, a locked unequipped item
        // shows only the lock, and any other item shows only the buy button.
        UnityUtils.GetGameObjectByName(gameObject, "lock").SetActive(this.locked && !this.Equipment.Equipped);
        UnityUtils.GetGameObjectByName(gameObject, "btnBuy").SetActive(!this.locked && !this.Equipment.Equipped);
        UnityUtils.GetGameObjectByName(gameObject, "checkIcon").SetActive(this.Equipment.Equipped);
        var localeData = new System.Collections.Generic.Dictionary<string, object>();
        // The cost icon and "upgradeCost" are filled only for items not yet equipped; the name is
        // filled in every case.
        if (!Equipment.Equipped)
        {
            UnityUtils.GetComponentByName<UISprite>(gameObject, "btnBuy/coinIcon").spriteName = this.Equipment.Cost.iconName;
            localeData.Add("upgradeCost", Equipment.Cost.quantity);
        }

        localeData.Add("name", Equipment.Name);
        GetComponent<LocaleFiller>().Refresh(localeData);
    }

    public void OnBuyClicked()
    {
        var shipFacade      = Context.Instance.GetObject<ShipFacade>();
        shipFacade.TryBuyEquipmentItem(this.Equipment.Code, EquipmentBought);
    }

    private void EquipmentBought(bool bought)
    {
        // A failed purchase leaves the row unchanged; success swaps the buy button for the check
        // icon.
        if (bought)
        {
            this.popup.UpdateShipAnchors();
            UnityUtils.GetGameObjectByName(gameObject, "btnBuy").SetActive(false);
            UnityUtils.GetGameObjectByName(gameObject, "checkIcon").SetActive(true);
        }
    }
}
