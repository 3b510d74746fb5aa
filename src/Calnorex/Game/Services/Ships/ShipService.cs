using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Commerce;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Settings.Ships;

namespace Calnorex.Game.Services.Ships
{
    /// <summary>
    /// The player's ship lies at the dock of the town: the dock's info keeps the equipment the ship
    /// carries. A piece the ship did not carry is bought as it goes aboard.
    /// </summary>
    public class ShipService : IShipService
    {
        public const string DockTag = "dock";
        public const string EquipmentKey = "equipment";

        /// <summary>
        /// The tag of the ship among the units.
        /// </summary>
        public const string ShipTag = "ship";

        private IItemService ItemService { get; set; }
        private IBuyService BuyService { get; set; }

        public int GetShipCode()
        {
            return SettingsModel.Instance.GetSettings<ItemSettings>().GetItemsByTag(ShipTag)[0].Code;
        }

        /// <summary>
        /// One slot for each piece of equipment the ship's upgrades name.
        /// </summary>
        public int GetEquipmentCapacity()
        {
            return SettingsModel.Instance.GetSettings<ShipViewSettings>().GeShipViewDefinition(GetShipCode())
                .Upgrades.Values.Count(upgrade => upgrade.Code.HasValue);
        }

        public IEnumerable<int> GetEquippedItems()
        {
            object value;
            Item dock = GetDock();
            return dock != null && dock.Info.TryGetValue(EquipmentKey, out value) && value != null
                ? CsvHelper.GetIntegers(value.ToString()) : new int[0];
        }

        /// <summary>
        /// Pays for each piece not aboard yet, then keeps the pieces given.
        /// </summary>
        public void SetEquippedItems(IEnumerable<int> codes, IOperationContext context)
        {
            int[] equipment = codes.ToArray();
            ItemSettings itemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
            foreach (int code in equipment.Except(GetEquippedItems()))
            {
                BuyService.Buy(itemSettings.GetItemDefinition(code), "default", context);
            }
            Item dock = GetDock();
            dock.Info[EquipmentKey] = string.Join(",", equipment);
            ItemService.UpdateItem(dock);
        }

        private Item GetDock()
        {
            return ItemService.GetItemsByTag(DockTag).FirstOrDefault();
        }
    }
}
