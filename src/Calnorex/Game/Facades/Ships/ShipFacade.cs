using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Services.Commands;
using Calnorex.Game.Services.Ships;
using Calnorex.Game.Settings.Ships;

namespace Calnorex.Game.Facades.Ships
{
    /// <summary>
    /// The player's ship and its equipment: each piece is an upgrade of the ship's view, whose
    /// stats (hp, speed, weapons, the AI, "anchor.NAME" for the parts shown) go over those of the
    /// ship's initial upgrade once the piece is aboard.
    /// </summary>
    public class ShipFacade : BaseFacade
    {
        public const string AnchorStatPrefix = "anchor.";

        [Inject]
        private IShipService ShipService { get; set; }

        [Inject]
        private IGameCommandService CommandService { get; set; }

        private GameItemFacade ItemFacade { get; set; }

        private GameCommandFacade CommandFacade { get; set; }

        public int GetUserShipCode()
        {
            return ShipService.GetShipCode();
        }

        public IEnumerable<int> GetEquippedItems()
        {
            return ShipService.GetEquippedItems();
        }

        /// <summary>
        /// Every piece the player's ship can carry, by code.
        /// </summary>
        public IEnumerable<int> GetAllEquipmentItems()
        {
            return GetDefinition(GetUserShipCode()).Upgrades.Values
                .Where(upgrade => upgrade.Code.HasValue).Select(upgrade => upgrade.Code.Value).OrderBy(code => code);
        }

        public ItemInfo GetEquipmentItemCost(int code)
        {
            return ItemFacade.GetBuyItemCostInfos(code, "default").FirstOrDefault();
        }

        /// <summary>
        /// Buys the piece and takes it aboard; the callback tells whether it was done. What it
        /// lacks goes to the alerts, as for the other purchases, and the purchase is tried again
        /// once it is got.
        /// </summary>
        public void TryBuyEquipmentItem(int code, Action<bool> callback)
        {
            TryBuyEquipmentItem(code, new OperationFlag[0], callback);
        }

        private void TryBuyEquipmentItem(int code, OperationFlag[] flags, Action<bool> callback)
        {
            ICanDoItResult canBuy = CommandFacade.CanBuyItem(code, 1, "default", flags);
            if (!canBuy.Success)
            {
                CommandFacade.OnMissing(canBuy, new BuyEquipmentPostponementCommandDelegate(TryBuyEquipmentItem, code, new[] { OperationFlag.PayBribe }, callback), callback);
                return;
            }
            callback(CommandService.SetShipEquipments(GetEquippedItems().Concat(new[] { code }), flags).Success);
        }

        /// <summary>
        /// The stats of a ship: its initial upgrade's, with those of the pieces aboard over them
        /// for the player's ship.
        /// </summary>
        public ShipViewStatsDefinition GetShipViewStats(int code)
        {
            ShipViewUpgradeDefinition stats = GetStats(code);
            return new ShipViewStatsDefinition(stats.Hp, stats.LinearSpeed, stats.RotationalSpeed, stats.ShieldProtection,
                stats.CollisionDamage, stats.AI, stats.AIBehaviours, stats.GetWeapons(), GetAnchorStates(stats));
        }

        /// <summary>
        /// Shows the parts of the ship that the stats of the ship given show, and hides the others.
        /// </summary>
        public void UpgradeShipView(ActorViewController view, int shipCode)
        {
            foreach (KeyValuePair<string, bool> anchor in GetAnchorStates(GetStats(shipCode)))
            {
                if (view.HasAnchor(anchor.Key))
                {
                    view.SetAnchorVisible(anchor.Key, anchor.Value);
                }
            }
        }

        private ShipViewDefinition GetDefinition(int code)
        {
            return SettingsModel.Instance.GetSettings<ShipViewSettings>().GeShipViewDefinition(code);
        }

        private ShipViewUpgradeDefinition GetStats(int code)
        {
            ShipViewDefinition definition = GetDefinition(code);
            var stats = new Dictionary<string, string>(definition.GetUpgrade().Stats);
            if (code == GetUserShipCode())
            {
                HashSet<int> equipped = new HashSet<int>(GetEquippedItems());
                foreach (ShipViewUpgradeDefinition upgrade in definition.Upgrades.Values)
                {
                    if (upgrade.Code.HasValue && equipped.Contains(upgrade.Code.Value))
                    {
                        foreach (KeyValuePair<string, string> stat in upgrade.Stats)
                        {
                            stats[stat.Key] = stat.Value;
                        }
                    }
                }
            }
            return new ShipViewUpgradeDefinition(definition.InitialUpgrade, null, stats);
        }

        private static Dictionary<string, bool> GetAnchorStates(ShipViewUpgradeDefinition stats)
        {
            return stats.Stats.Where(stat => stat.Key.StartsWith(AnchorStatPrefix))
                .ToDictionary(stat => stat.Key.Substring(AnchorStatPrefix.Length), stat => bool.Parse(stat.Value));
        }
    }
}
