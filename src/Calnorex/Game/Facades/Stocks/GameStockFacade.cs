/*
 * Answers questions about resource storages and turns missing resource amounts into lists of
 * buyable packs. Storage names come from "storage" links in the link settings or from a stocked
 * item's IStockable capability. Storage items are found through the grid facade. Packs are the
 * items tagged with a resource's name plus the Resource suffix. CreateRewardList gathers them
 * sorted from largest to smallest, and GetMissignCostList and Pakage split a quantity greedily
 * across them, pricing each pack from its "resource" buy cost.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Grids;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Commerce;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Services.Trades.Processors;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Settings.Locks;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Contexts;
using System;
using UnityEngine;
using Calnorex.Game.Facades.Commerce;
using Calnorex.Game.Services.Stock;


namespace Calnorex.Game.Facades.Stocks
{
	public class GameStockFacade : StockFacade
	{
        /// <summary>
        /// Appended to an item's name to build the tag of its resource packs; an item named Gold
        /// gives the tag GoldResource.
        /// </summary>
        public const string SUFIX = "Resource";
        
        #region Attributes
        /**
         * Codigos de items que definen recursos basico
         */
        public static int GoldCode = 5100;
        public static int MagatamaCode = 5105;

        public static int FoodCode = 5101;
        public static int WoodCode = 5102;
        public static int MetalCode = 5103;
        public static int MetalStorageCode = 1300;
        public static int WoodStorageCode = 1100;
        public static int HammerCode = 5200;
        public static int NailCode = 5201;
        public static int HandsawCode = 5202;
        public static int DragonEgg = 5110;
        public static int RedCrystalCode = 5120;
        public static int BlueCrystalCode = 5121;
        public static int PurpleCrystalCode = 5122;
        public static int GreenCrystalCode = 5123;

        #endregion

        #region Facades/Services/utils

        private GridFacade GridFacade { get; set; }

        private BuyFacade BuyFacade{ get; set; }
		/// <summary>
		/// Shows the inherited ItemFacade as the game item facade. The setter writes the base
		/// property, so both names share one object. The explicit cast throws if the stored facade
		/// is of another type.
		/// </summary>
		protected Calnorex.Game.Facades.Items.GameItemFacade GameItemFacade { get { return (Calnorex.Game.Facades.Items.GameItemFacade)ItemFacade; } private set { ItemFacade = value; } }

        private ITradeService TradeService { get; set; }
        private IBuyableStockCostCalculator CostCalculator { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the max capacity of the storage given an item code 
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public int GetStorageFullCapacity(int code)
        {
            string storage = GetStorageNameByCode(code);
            return GetStorageFullCapacity(storage);
        }

        /// <summary>
        /// Returns the storage name given its internal item id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetStorageNameById(int id)
        {
            int code = ItemFacade.GetItemCode(id);
            return GetStorageNameByCode(code);
        }

        /// <summary>
        /// Returns the storage name given an item code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetStorageNameByCode(int code)
        {
            LinkSettings linksSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
            IList<string> references = linksSettings.GetReferences("storage", code);

            // Only the first linked storage counts. An item without a storage link gets an empty
            // string, and callers receive that as the storage name.
            return references == null || references.Count <= 0 ? string.Empty : references[0];
        }

        /// <summary>
        /// Return all the item codes stored on the this storage
        /// </summary>
        /// <param name="storageName"></param>
        /// <returns></returns>
        public IList<int> GetStorageItemCodes(string storageName)
        {
            LinkSettings linksSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
            // The reverse of GetStorageNameByCode: every item code whose storage link points at
            // this name.
            return linksSettings.GetReferrers("storage", storageName);
        }

        /// <summary>
        /// Retrieve the first item stored in the given storage
        /// </summary>
        /// <param name="storageName">storage name</param>
        /// <returns>first item stored in the given storage</returns>
        public int GetFirstStorageItemCode(string storageName)
        {
            // Picks the item with the lowest view level and keeps the earlier one on ties. If the
            // storage has no item, or none below level 100, the result stays 0.
            int firstItemCode = 0;
            int minimumLevel = 100;

            foreach (var itemCode in GetStorageItemCodes(storageName))
            {
                if (GameItemFacade.GetViewDefinition(itemCode).Level < minimumLevel)
                {
                    minimumLevel = GameItemFacade.GetViewDefinition(itemCode).Level;
                    firstItemCode = itemCode;
                }
            }

            return firstItemCode;
        }

        /// <summary>
        /// Retrieve the first active item of the given storage
        /// </summary>
        /// <returns>a storage item</returns>
        public Item GetStorageItem(string storageName)
        {
            foreach (var itemCode in GetStorageItemCodes(storageName))
            {
                // Codes are tried in link order, and the first code with any active grid item
                // wins. The cast relies on the grid facade being the game grid facade.
                var storageItems = (GridFacade as Game.Facades.Grids.GameGridFacade).GetItemsByCode((int)ItemStatesEnum.Active, itemCode);
                if (storageItems != null && storageItems.Count > 0)
                {
                    return storageItems[0];
                }
            }

            return null;
        }

        public int GetStorageUnlockLevel(int itemCode)
        {
            return 0;
        }

        /// <summary>
        /// Gets the next capacity based on the given level and its storage
        /// </summary>
        /// <param name="code"></param>
        public int GetStorageNextLevelCapacity(int code)
        {
            string storage = GetStorageNameByCode(code);
			// Adds the capacity reward the item grants on its UpgradeReady press action at the
			// current limit counter. With a capacity of 1000 and a reward of 500 the result is
			// 1500. Without a counter reward, the current capacity is returned unchanged.
			int nextLevelcapacity = GetStorageFullCapacity(storage);
			int limitCounter = GetStorageLimitCounter(storage);
			
			ItemSettings settings = SettingsModel.Instance.GetSettings<ItemSettings>();
			ItemDefinition managingBuildingItemDefinition = settings.GetItemDefinition(code);
			CounterTradeValue newCapacities = ItemFacade.GetRewardByCode(managingBuildingItemDefinition, "UpgradeReady", "press", limitCounter) as CounterTradeValue;
			
			int newIncrement = (newCapacities != null) ? newCapacities.Quantity : 0;
			int capacity = nextLevelcapacity + newIncrement;
			
			return capacity;
        }

        /// <summary>
        /// Returns the storage code given the code of the stockable
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string GetStorageNameByStockedCode(int code)
        {
            // Reads the storage from the stocked item's IStockable capability instead of from link
            // settings.
            ItemDefinition itemDefinition = ItemFacade.GetItemDefinition(code);
            IStockable stockable = itemDefinition.GetCapability<IStockable>();
            return stockable.Storage;
        }

        public void AddMissingCost(MultiDictionary<string, MissingCost> costMissingList, CostStatus costStatus)
        {

            // The cost status must hold a StockTradeValue. The missing packs are stored under the
            // resource's pack tag, which keeps the costs of several resources apart in the
            // multi-dictionary.
            StockTradeValue stockValue = (StockTradeValue)costStatus.TradeValue;

            string tag = GetStockTag(stockValue.Code);
            List<MissingCost> missignList = GetMissignCostList(costStatus, tag);
            costMissingList.AddRange(tag, missignList);
        }

        public bool IsStorageFull(string storageName)
        {
			// A storage counts as full only at exactly zero free capacity.
			return GetStorageFreeCapacity(storageName) == 0;
        }


        public ItemDefinition GetStorageItemDefinition(string storageName)
        {
			var definitions = GetStockeableByStorageName(storageName);

            // Takes the first stockable definition registered for the storage.
            return definitions[0];
        }
		
		public string GetStockTag(int code)
		{
			ItemDefinition resource = ItemFacade.GetItemDefinition(code);

			var label = resource.Name;
			return string.Format("{0}{1}", label, SUFIX);
		}
		
		public ItemInfo GetCost(int code, int quantity)
		{
			// A fresh context is created for each call and passed to both the cost calculation and
			// the item info conversion. Only the first reward info is returned, or the default
			// when there is none.
			var context = new BasicOperationContext();

			var cost = CostCalculator.CalculateCost(code, quantity, context);

            return ItemFacade.GetRewardsItemInfos(cost, context).FirstOrDefault();
		}

        /// <summary>
        /// Calcula la lista de recompensas que cumplan con el costo que falta.
        /// Solo calcula en terminos de los paque resources
        /// </summary>
        /// <param name="costStatus"></param>
        /// <returns></returns>
        public List<MissingCost> GetMissignCostList(CostStatus costStatus, string tag)
        {
            Dictionary<int, ItemDefinition> rewardList;
            List<int> quantityList;
            List<MissingCost> result = new List<MissingCost>();
            CreateRewardList(tag, out rewardList, out quantityList);
            int quantity = costStatus.MissingQuantity;
            MissingCost mCost;
            float decimalCant = 0f;

            // Only logs when no package exists; the fallback below is then skipped and the result
            // stays empty.
            if (quantityList.Count == 0)
            {
                Debug.LogError("No packages availables");
            }
            // Greedy split over pack sizes sorted from largest to smallest: each size takes as
            // many whole packs as fit. With packs of 1000, 500 and 100 and 1250 missing, it adds
            // one 1000 pack (250 left), skips 500, then adds two 100 packs (50 left).
            foreach (int cant in quantityList)
            {
                decimalCant = (float)quantity / (float)cant;
                if (decimalCant >= 1)
                {
                    int discreteCant = UnityEngine.Mathf.FloorToInt(decimalCant);
                    quantity -= cant * discreteCant;
                    mCost = GetMissingCost(rewardList[cant], discreteCant);
                    result.Add(mCost);
                }
            }
            // Any remainder is covered by one extra pack of the smallest size, added as a separate
            // entry. In the example the 50 left adds another single 100 pack, so the same pack
            // appears twice and the total, 1300, exceeds the missing amount.
            if (quantity != 0 && quantityList.Count > 0)
            {
                int cant = quantityList[quantityList.Count - 1];
                ItemDefinition rewardItem = rewardList[cant];
                mCost = GetMissingCost(rewardItem, 1);
                result.Add(mCost);
            }
            return result;
        }

        private void CreateRewardList(string tag, out Dictionary<int, ItemDefinition> rewardList, out List<int> quantityList)
        {
            rewardList = new Dictionary<int, ItemDefinition>();
            quantityList = new List<int>();
            var itemDefinitions = GameItemFacade.GetItemDefinitionsByTag(tag);
            // Packs are keyed by their reward quantity, so each pack under a tag needs a distinct
            // quantity or Dictionary.Add throws. Every tagged item must also have a Consumable
            // capability whose reward is a StockTradeValue, or the cast fails.
            foreach (ItemDefinition itemDefinition in itemDefinitions)
            {
                var consumable = itemDefinition.GetCapability<Consumable>();
                StockTradeValue stockValue = (StockTradeValue)consumable.Reward;
                rewardList.Add(stockValue.Quantity, itemDefinition);
                quantityList.Add(stockValue.Quantity);
            }
            // Sort then Reverse gives descending order. The greedy split relies on this order, and
            // it makes the last entry the smallest pack.
            quantityList.Sort();
            quantityList.Reverse();
        }

        private MissingCost GetMissingCost(ItemDefinition packet, int packetQty)
        {
            // Each pack is priced by its "resource" buy method. The entry holds the pack code, how
            // many packs are needed and the per-pack delta and stat unit, not a total.
            UserStatTradeValue packetCost = BuyFacade.GetItemStatCost(packet.Code, "resource");

            StatTradeValueInfo stinfo = ItemFacade.GetStatTradeValueInfo(packetCost);
            return new MissingCost(packet.Code, packetQty, packetCost.Delta, packetCost.Unit, stinfo);
        }

        /// <summary>
        /// Uses the same greedy split as GetMissignCostList, but starts from a raw code and
        /// quantity. It returns PakageItem entries without stat display info and logs nothing when
        /// no pack exists.
        /// </summary>
        public List<PakageItem> Pakage(int code, int quantity)
        {
            int missingQuantity = quantity;
            float decimalCant = 0f;
            int discreteCant;
            List<PakageItem> result = new List<PakageItem>();
            PakageItem mCost;

            string tag = GetStockTag(code);
            Dictionary<int, ItemDefinition> rewardList;
            List<int> quantityList;

            CreateRewardList(tag, out rewardList, out quantityList);
            foreach (int cant in quantityList)
            {
                decimalCant = (float)missingQuantity / (float)cant;
                if (decimalCant >= 1)
                {
                    discreteCant = UnityEngine.Mathf.FloorToInt(decimalCant);
                    missingQuantity -= cant * discreteCant;
                    mCost = GetPakageItem(rewardList[cant], discreteCant);
                    result.Add(mCost);
                }
            }
            if (missingQuantity != 0 && quantityList.Count > 0)
            {
                mCost = GetPakageItem(rewardList[quantityList[quantityList.Count - 1]], 1);
                result.Add(mCost);
            }
            return result;
        }

        private PakageItem GetPakageItem(ItemDefinition packet, int packetQty)
        {
            // Priced the same way as GetMissingCost, but without the stat trade value info.
            UserStatTradeValue packetCost = BuyFacade.GetItemStatCost(packet.Code, "resource");

            return new PakageItem(packet.Code, packetQty, packetCost.Delta, packetCost.Unit);
        }

		#endregion	
	}
}
