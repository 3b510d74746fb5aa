/*
 * Popup that offers to refill a HUD resource up to its maximum. SetData snapshots the resource's
 * current and maximum values and its icon names, then applies the icon. GetLocalizationParam
 * builds the popup text from that snapshot and from the resource's storage and cost data. HandleOk
 * hands the resource and the postponement delegate to OnApply and then closes the popup. SetData
 * must run before the text is built, since the parameters read both resource and the snapshot.
 */
using System;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.HUD;
using System.Collections.Generic;
using Calnorex.Game.Multiplayer;

namespace Calnorex.Game.Popups
{
    public class RefillStatsPopup : AbstractBuyCurrencyPopup
    {
        private HUDStockResource resource;
        /// <summary>
        /// Captured once in SetData and not refreshed if the resource changes while the popup is
        /// open.
        /// </summary>
        private int maxQuantity;
        private int currentQuantity;

        private string storageIconName;

        private string resourceIconName;
        private string resourceAtlasName;
        

        public System.Action<HUDStockResource, AbstractPostponementCommandDelegate> OnApply { private get; set; }
        public AbstractPostponementCommandDelegate PostponemetnCommadDelegate { private get; set; }

        public void SetData(HUDStockResource resource)
        {
            this.resource = resource;

            currentQuantity = this.resource.Value;
            maxQuantity = this.resource.GetMaxValue();

            // Both names are filled through out parameters, and SetUpIcon applies only the icon
            // name.
            this.resource.GetIconData(out resourceIconName, out resourceAtlasName);

            SetUpIcon();
        }

        protected override Dictionary<string, object> GetLocalizationParam()
        {
            Dictionary<string, object> param = new Dictionary<string, object>();

            param.Add("popupId", LocalizationID);
            // The amount offered is the gap to full; for example, a value of 30 with a maximum of
            // 100 gives 70.
            param.Add("quantity", maxQuantity - currentQuantity);
            param.Add("resourceName", resource.GetStorageItemName());
            param.Add("infoId", "Storage");
            param.Add("level", resource.GetStorageBuildingLevel());

            ItemInfo itemCost = resource.GetCost();

            // Only the cost item's quantity goes into the text, under "price".
            param.Add("price", itemCost.quantity);

            return param;
        }

        public void HandleOk()
        {
            // OnApply must be assigned before OK is handled; the delegate passed along is whatever
            // was set on PostponemetnCommadDelegate.
            OnApply(resource, PostponemetnCommadDelegate);

            Close();
        }

        void SetUpIcon()
        {
            UISprite icon = UnityUtils.GetComponentByName<UISprite>(gameObject, "icon");
            icon.spriteName = resourceIconName;
        }
    }
}
