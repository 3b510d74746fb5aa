using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Game.Items;

/// <summary>
/// A house: it makes its reward over time, and the player, or one of the townsfolk living in
/// it, collects it once ready.
/// </summary>
public class HouseBuildingController : BuildingController
{
    /// <summary>
    /// Item code of the view of the townsfolk living in a house.
    /// </summary>
    private const int TOWNSFOLK_CODE = 5107;

    /// <summary>
    /// The house's townsfolk comes out at the house's tile once the house stands in the town.
    /// </summary>
    protected override void ItemConfigured()
    {
        base.ItemConfigured();

        var townsfolk = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory").CreateViewByCode(TOWNSFOLK_CODE, new Index2(GetTilePosition().x, GetTilePosition().y), null, null) as TownsfolkController;
        townsfolk.transform.parent = ItemsRootController.Instance.transform;
        townsfolk.SetHome(this);
    }

    /// <summary>
    /// Collects the house's reward when it is ready.
    /// </summary>
    public void Tap()
    {
        if (CanActivate)
        {
            Activate();
        }
    }

    /// <summary>
    /// A townsfolk of the house was tapped.
    /// </summary>
    public void Interact()
    {
        Tap();
    }

    /// <summary>
    /// The name of what the house gives when ready; empty when it gives nothing.
    /// </summary>
    public string GetProducedItemName()
    {
        List<ItemInfo> rewards = Facade.GetItemRewards(Code, "Ready", ItemActions.Press);
        return rewards.Count > 0 ? rewards[0].name : string.Empty;
    }
}
