using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Stocks;

namespace Calnorex.Game.HUD
{
	/// <summary>
	/// What the player has in stock of an item, out of what its storage holds.
	/// </summary>
	public class HUDStockResource : HUDResource
	{
		private readonly GameStockFacade stockFacade;
		private readonly GameItemFacade itemFacade;

		public HUDStockResource (int code)
		{
			Code = code;
			stockFacade = Context.Instance.GetObject<GameStockFacade> ("stockFacade");
			itemFacade = Context.Instance.GetObject<GameItemFacade> ("itemFacade");
			Value = GetValue ();
		}

		public int Code { get; private set; }

		protected override int GetValue ()
		{
			return stockFacade.GetQuantity (Code);
		}

		public int GetMaxValue ()
		{
			return stockFacade.GetStorageFullCapacity (stockFacade.GetStorageNameByStockedCode (Code));
		}

		public void GetIconData (out string iconName, out string atlasName)
		{
			itemFacade.GetIconSprite (Code, out iconName, out atlasName);
		}

		/// <summary>
		/// The name of the building of its storage (built, or else the first that can be).
		/// </summary>
		public string GetStorageItemName ()
		{
			return GetStorageView ().Name;
		}

		public int GetStorageBuildingLevel ()
		{
			return GetStorageView ().Level;
		}

		/// <summary>
		/// What filling its storage costs.
		/// </summary>
		public ItemInfo GetCost ()
		{
			return stockFacade.GetCost (Code, GetMaxValue () - GetValue ());
		}

		private ViewDefinition GetStorageView ()
		{
			string storage = stockFacade.GetStorageNameByStockedCode (Code);
			Item building = stockFacade.GetStorageItem (storage);
			return building != null ? itemFacade.GetViewDefinitionById (building.Id) : itemFacade.GetViewDefinition (stockFacade.GetFirstStorageItemCode (storage));
		}
	}
}
