/*
 * Adapts a BuildingUpgradeModel to ICardCostModel so a card can show an upgrade's item costs,
 * forwarding cost lists and shortage checks to the model.
 */
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Game.UI.Parts.Cards;

namespace Calnorex.Commons.Models.Town.Parts {
    public class BuildingCostModelDecorator : ICardCostModel {
        private BuildingUpgradeModel model;

        public BuildingCostModelDecorator(BuildingUpgradeModel model) {
            this.model = model;
        }

        #region ICardCostModel Members

        /// <summary>
        /// An item counts as missing only when the facade reports a missing quantity above zero.
        /// </summary>
        public bool IsMissingCost(ItemInfo itemInfo) {
            return model.ItemFacade.GetCostStatus(itemInfo, null).MissingQuantity > 0;
        }

        public bool HasProducingTime { get { return true; } }

        public IEnumerable<ItemInfo> Costs {
            // Each read asks the model afresh.
            get { return model.GetUpgradeCost(); }
        }

        #endregion
    }
}
