using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Warehouses;
using Calnorex.Game.Models.Warehouses;

/// <summary>
/// The warehouse ("Warehouse/WarehousePopup"): the buildings the player can buy, a cell each
/// with its cost, the locked ones in their own look. Choosing one closes the warehouse and shows
/// the player the spot of the town where it stands, waiting to be bought.
/// </summary>
public class WarehousePopup : GamePopup
{
    private const string ITEM_PREFAB = "Popups/Warehouse/WarehouseItem";
    private const string LOCKED_ITEM_PREFAB = "Popups/Warehouse/WarehouseLockedItem";

    public UIGrid ItemsGrid;

    private WarehouseFacade WarehouseFacade { get; set; }

    public WarehousePopup()
    {
        BlockScreen = true;
        CloseButtonEnabled = true;
    }

    protected override void BeforeShow()
    {
        base.BeforeShow();
        FillItems();
    }

    private void FillItems()
    {
        NGUIUtils.ClearGrid(ItemsGrid);
        foreach (WarehouseItem item in WarehouseFacade.GetWarehouseItems(WarehouseFacade.CATEGORY_BUILDING))
        {
            var cell = Instantiate(AssetsManager.LoadPrefab<GameObject>(item.Locked ? LOCKED_ITEM_PREFAB : ITEM_PREFAB));
            cell.name = item.Name;
            cell.transform.AttachToParent(ItemsGrid.transform);
            WarehouseItemView view = cell.GetComponent<WarehouseItemView>();
            view.Item = item;
            view.OnItemSelected = HandleItemSelected;
        }
        ItemsGrid.Reposition();
    }

    private void HandleItemSelected(WarehouseItem item)
    {
        Close();
        WarehouseFacade.BuyPreplaced(item.Code);
    }
}
