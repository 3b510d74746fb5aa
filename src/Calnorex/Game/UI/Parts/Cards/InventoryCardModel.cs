/*
 * Card model for stored items, shown with the storage card prefab at a fixed level 1 and with no
 * level upgrades. It keeps the stockable base behaviour and adds an optional fixed cost list: when
 * one is passed it is returned as is, otherwise costs come from the base, which derives them from
 * the building code. Its decorators expose a cost sub-model and image portrait and texture
 * sub-models.
 */
using System.Collections.Generic;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.UI;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Cards;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Contexts;

namespace Calnorex.Game.UI.Parts.Cards
{
    public class InventoryCardModel : StockableCardModel
    {

        /// <summary>
        /// Null means there are no fixed costs, and GetCosts then defers to the base building
        /// lookup.
        /// </summary>
        private List<ItemInfo> costs;

        public InventoryCardModel(int itemCode,
                                  ViewDefinition viewDefinition,
                                  StockableCardMode viewMode,
                                  List<ItemInfo> costs,
                                  ButtonType button = ButtonType.Prepare,
                                  int buildingCode = 0)
            : base(itemCode, viewDefinition, button, viewMode, buildingCode)
        {
            this.costs = costs;
            // Assigns the dictionary the base leaves unset, so these three interfaces are the only
            // sub-models found by the lookup methods.
            decorators = new Dictionary<System.Type, object>()
            {
                { typeof(ICardCostModel), new CardCostModelDecorator(this) },
                { typeof(IImagePortraitCardModel), new UI.Parts.Cards.Decorators.ImagePortraitCardModelDecorator(this) },
                { typeof(IImageTextureCardModel), new UI.Parts.Cards.Decorators.ImageTextureCardModelDecorator(this) },
            };
        }

        /// <summary>
        /// Same as the main constructor, with no fixed costs.
        /// </summary>
        public InventoryCardModel(int itemCode,
                                  ViewDefinition viewDefinition,
                                  StockableCardMode viewMode,
                                  ButtonType button = ButtonType.Prepare,
                                  int buildingCode = 0)
            : this(itemCode, viewDefinition, viewMode, null, button, buildingCode)
        {
        }

        public override string ViewPrefab
        {
            get { return "Cards/StorageCard"; }
        }

        public override bool CanImproveLevels
        {
            get { return false; }
        }

        public override int CurrentLevel
        {
            // With CanImproveLevels false the base production lookup uses level 1 anyway, so this
            // value and the production state key agree.
            get { return 1; }
        }

        public override List<ItemInfo> GetCosts()
        {
            // The fixed list skips the base path, so ProductionTimeSecs is not filled and "time"
            // stays out of the locale values; the base path fills it when a building code is set.
            if (costs != null)
                return costs;
            else
                return base.GetCosts();
        }
    }
}
