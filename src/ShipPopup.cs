/*
 * Ship equipment screen: a scrolling grid of purchasable equipment items next to a rendered ship
 * portrait. Init builds an equipment model list from the ship facade and view settings. It turns
 * that list into ShipPopupItem views whose lock state comes from the buy facade, and then creates
 * the portrait. Setup, and each item after a purchase through UpdateShipAnchors, reapply the
 * user's ship code to the portrait's actor view. The portrait is removed when the popup is
 * removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Commerce;
using Calnorex.Game.Facades.Ships;
using Calnorex.Game.Settings;
using Calnorex.Game.Settings.Ships;

public class ShipPopup: FortressPopup
{
	public UITexture PortraitRenderTarget;
	
    #region Local references

    private UIGrid                  slotsGrid;

    #endregion

    private List<ShipPopupItem> itemsList;
    private List<ShipEquipment> equipmentList;

    public ShipPopup()
    {
        LayerType               = PopupLayerType.UI_3D;
        BlockScreen             = true;
		CloseButtonEnabled		= false;
    }

    #region Dependency injection

    private BuyFacade BuyFacade;

    #endregion

	private SingleViewPortrait portrait;
	private UIScrollView scrollView;

    protected override void Init()
    {
        base.Init();

        // Resolved from the context by name during Init instead of through injection.
        this.BuyFacade = Context.Instance.GetObject<BuyFacade>("buyFacade");

        {
            this.slotsGrid          = UnityUtils.GetComponentByName<UIGrid>(gameObject,     "slots/grid");
			scrollView				= UnityUtils.GetComponentByName<UIScrollView>(gameObject, "slots");
        }

		// Order matters: the view list needs equipmentList, and Setup's UpdateShipAnchors needs
		// the portrait created here.
		CreateEquipment ();
        FillShipEquipment();
		CreatePortait();
    }

	public override IEnumerator Setup()
    {
        this.UpdateShipAnchors();
        yield return null;
    }	

	private void CreatePortait()
	{
		portrait = SinglePortraitManager.Instance.CreatePortrait("GamePrefabs/Characters/Ships/battleShip", null, "battleship", PortraitRenderTarget, "Ship");
		
		portrait.ActorView.SetShadowVisible(false);
        portrait.Show();
        portrait.Enabled                = true;
	}

	private void CreateEquipment()
	{
		var shipFacade = Context.Instance.GetObject<ShipFacade> ();
		// A set turns the equipped test inside the loop into a lookup.
		var equipped = new HashSet<int> (shipFacade.GetEquippedItems ());
		var settings = SettingsModel.Instance.GetSettings<ViewSettings> ();
		
		equipmentList = new List<ShipEquipment> ();
		foreach (var code in shipFacade.GetAllEquipmentItems()) 
		{
			// Name and icon come from the view definition for the code; cost and equipped state
			// come from the ship facade.
			var viewDefinition = settings.GetViewDefinition(code);
			var shipEquipment = new ShipEquipment(code, viewDefinition.Name, viewDefinition.IconName, 
			                                      shipFacade.GetEquipmentItemCost(code),  equipped.Contains(code));
			equipmentList.Add(shipEquipment);
		}
	}

    private void FillShipEquipment()
    {
        // Existing children are destroyed first so refilling does not duplicate rows.
        while (slotsGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(slotsGrid.transform.GetChild(0).gameObject);
        }

        itemsList = new List<ShipPopupItem>();

        foreach (var equipment in this.equipmentList)
        {
            // Each item is checked for buying one unit with "default"; only a LockedResult marks
            // it locked, and any other result leaves it buyable.
            var result      = this.BuyFacade.CanBuyItem(equipment.Code, 1, "default");
            var locked      = result is LockedResult;
            var item        = ShipPopupItem.Create(this, equipment, locked);
            UnityUtils.AttachToParent(item.transform, this.slotsGrid.transform);
            this.itemsList.Add(item);
        }

		// Repositioning after all items are attached lays out the grid, and the scroll view is
		// reset to its start.
		this.slotsGrid.Reposition ();
		this.scrollView.ResetPosition ();
    }

	public void UpdateShipAnchors()
	{
		var shipFacade = Context.Instance.GetObject<ShipFacade> ();
		// Public so that ShipPopupItem can refresh the ship view after a purchase.
		shipFacade.UpgradeShipView (this.portrait.ActorView, shipFacade.GetUserShipCode ());
	}

    protected override void Removing()
    {
        if(this.portrait != null)
		{
			this.portrait.Remove();
		}

        base.Removing();
    }
}
