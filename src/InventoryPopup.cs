/*
 * Builds the inventory popup's item list once, from Init. For each of the tags Egg, Tool and
 * Crystal it reads the view definitions with that tag and asks the stock facade for each code's
 * quantity. It adds a pooled InventoryItem view for every positive quantity, then repositions the
 * grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Game.Facades;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;

using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Commons.Unity;

public class InventoryPopup : GamePopup {
	
	public GameObject ItemPrefab;
	public UIGrid ItemsHolder;
	
	/// <summary>
	/// This order sets the order items are added to the grid: eggs first, then tools, then
	/// crystals.
	/// </summary>
	private string[] availableTags = new string[]{"Egg", "Tool", "Crystal"};
	
	public InventoryPopup(){
		CloseButtonEnabled	= false;
		BlockScreen 		= true;
	}
	
	[Inject("stockFacade")]
	private StockFacade StockFacade { get; set; }

	protected override void Init() {
		base.Init();
		CreateStockItems();
	}
	
	private void CreateStockItems(){
		ViewSettings settings = SettingsModel.Instance.GetSettings<ViewSettings>();
		foreach (string tag in availableTags ) {
			IList<ViewDefinition> viewDefs = settings.GetViewDefinitionsByTag (tag);
			foreach(ViewDefinition viewDef in viewDefs){
				int quantity = StockFacade.GetQuantity(viewDef.Code);
				// Zero or negative stock is skipped, so only held items appear.
				if(quantity > 0){
					CreateItem(viewDef, quantity);
				}
			}
		}
		
		// Reposition runs after every child is attached, so the grid lays them out in one pass.
		ItemsHolder.Reposition();
	}
	
	private void CreateItem(ViewDefinition viewDef, int stockQuantity) {
		Debug.LogFormat("Create stock item: {0} , quantity {1}", viewDef.Name, stockQuantity);
		// Instances come from the pool under "Popup" and "InventoryItem", with ItemPrefab as the
		// source.
		GameObject actor = PrefabsPoolManager.Instance.GetPrefabInstance("Popup", "InventoryItem", ItemPrefab);
		actor.GetComponent<InventoryItemView>().SetView(viewDef, stockQuantity);
		UnityUtils.AttachToParent(actor.transform, ItemsHolder.transform);
	}
}
