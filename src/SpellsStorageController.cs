/*
 * Entering this spell storage opens a spell selector popup listing each stockable item of this
 * storage whose stock quantity is positive, as an Info-mode card with a Prepare button and
 * building code 0.
 */
using Calnorex.Commons.Controllers;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Events.Stocks;
using Calnorex.Game.Facades.Stocks;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.UI;
using Calnorex.Game.UI.Parts.Cards;
using UnityEngine;

public class SpellsStorageController : StorageBuildingController
{
    protected override ICardStockable CreateCardModel(int itemCode, ViewDefinition viewDefinition)
    {
        return new InventoryCardModel(itemCode, viewDefinition, StockableCardMode.Info, ButtonType.Prepare, 0);
    }

    protected override void ShowStoragePopup()
    {
        SpellSelectorPopup spellSelectorPopup = popupManager.Create<SpellSelectorPopup>("SpellSelector");
        var stockableItems = StockFacade.GetStockeableByStorageName(storageName);

        foreach (ItemDefinition item in stockableItems)
        {
            int quantity = Facade.GetItemStockQuantityByCode(item.Code);
            // Zero quantities are skipped; the base OnEnter calls ShowStoragePopup only after
            // CanShow has found a positive running total.
            if (quantity > 0)
            {
                spellSelectorPopup.AddCardModel(CreateCardModel(item.Code, Facade.GetViewDefinition(item.Code)));
            }
        }

        popupManager.Show(spellSelectorPopup);
    }
}
