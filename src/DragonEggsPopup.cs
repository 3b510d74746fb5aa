/*
 * Shows how many of each egg item is in stock: on Init it walks every view definition tagged "Egg"
 * and writes that item's stock quantity into a label.
 */
using UnityEngine;
using Calnorex.Game.Settings.Combat;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Unity;

public class DragonEggsPopup : GamePopup
{
    public DragonEggsPopup()
    {
        CloseButtonEnabled = false;
        BlockScreen = true;
    }
    StockFacade StockFacade { get; set; }

    protected override void Init()
    {
        base.Init();

        RefreshEggsQuanity();
    }

    public void RefreshEggsQuanity()
    {
        var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        // Each definition's Name must match a child object holding a back/quantity label; the
        // quantity from StockFacade is cast to int before display.
        foreach (ViewDefinition e in viewSettings.GetViewDefinitionsByTag("Egg"))
        {
            SetEggsQuantity(UnityUtils.GetGameObjectByName(gameObject, e.Name), (int)StockFacade.GetQuantity(e.Code));
        }
    }

    public void SetEggsQuantity(GameObject go, int count)
    {
        UnityUtils.GetComponentByName<UILabel>(go, "back/quantity").text = count.ToString();
    }
}
