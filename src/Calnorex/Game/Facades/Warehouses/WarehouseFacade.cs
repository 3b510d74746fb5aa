/*
 * Assembles the warehouse list shown in the HUD and answers quantity, lock and cost questions for
 * buyable items. GetWarehouseItems walks every view definition and keeps buyable items that match
 * a category tag. For each one it combines the lock state and level of the "default" buy method,
 * current and maximum quantities, the first displayable cost, an icon path and a "new" flag.
 * Quantities come from a linked counter, a storage capacity, or a placed-item step function keyed
 * by the user's level. Most other members pass straight through to the item, buy, trade, lock,
 * counter and goal services. Init must run before any counter lookup because it loads the link
 * settings.
 */
using System.Collections.Generic;
using System.Linq;

using Calnorex.Commons.Models.Capabilities.Commerce;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Functions;
using Calnorex.Commons.Functions.Steps;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Grids;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Utils;
using Calnorex.Game.Facades.Commerce;
using Calnorex.Game.Facades.Stats;
using Calnorex.Game.Models.Warehouses;
using Calnorex.Commons.Services.Goals;
using Calnorex.Commons.Models.Goals;
using Calnorex.Game.Facades.Results;

namespace Calnorex.Game.Facades.Warehouses
{
    public class WarehouseFacade
    {        
        /// <summary>
        /// Category tags passed to GetWarehouseItems and matched against each view definition's
        /// Tags.
        /// </summary>
        public const string CATEGORY_BUILDING = "building";        
        public const string CATEGORY_ARMY = "army";
        
        /// <summary>
        /// Loaded by Init; the counter lookups below read it, so Init has to be called first.
        /// </summary>
        public LinkSettings linkSettings;
        
        /// <summary>
        /// Added to an item code to form the code of the goal that marks the item as new, for
        /// example item 42 checks goal 100042.
        /// </summary>
        public const int GOAL_CODE = 100000;

        private GameGridFacade GridFacade
        {
            get;
            set;
        }
        
        private BuyFacade BuyFacade
        {
            get;
            set;
        }
        
        private GameItemFacade ItemFacade
        {
            get;
            set;
        }
        
        private ILockService LockService
        {
            get;
            set;
        }       
        
        private ITradeService TradeService
        {
            get;
            set;
        }
        
        private GameUserStatsFacade UserStatsFacade
        {
            get;
            set;
        }
                
        private CounterService CounterService
        {
            get;
            set;
        }
        
        private GoalService GoalService
        {
            get;
            set;
        }
      
        public WarehouseFacade()
        {
        }
        
        public void Init()
        {
            linkSettings = SettingsModel.Instance.GetSettings<LinkSettings>();
        }

        public ItemDefinition GetItemDefinition(int code)
        {            
            return ItemFacade.GetItemDefinition(code);
        }
        
        public ViewDefinition GetViewDefinition(int code)
        {            
            return ItemFacade.GetViewDefinition(code);
        }
        
        public int GetTransformItemCodeByCode(int code)
        {
            return ItemFacade.GetTransformItemCodeByCode(code);
        }

        /// <summary>
        /// Counts the whole item family, not just items with this exact code.
        /// </summary>
        public int GetItemsQuantity(int code)
        {
            return ItemFacade.GetItemFamilyQuantity(code);
        }

        /// <summary>
        /// Adds up the item count for every tag in the placed-item condition, so an item carrying
        /// two of those tags is counted once for each tag. It needs a Lock with that condition;
        /// GetWarehouseItems only calls it after HasPlacedItemUnlockCondition has confirmed this.
        /// </summary>
        public int GetItemsQuantityByTag(BuyMethod buyMethod)
        {
            var quantity = 0;

            PlacedItemUnlockCondition placedCondition = buyMethod.Lock.GetUnlockCondition<PlacedItemUnlockCondition>();
            foreach (string tag in placedCondition.Tags)
            {
                quantity += ItemFacade.GetItemsWithTag(tag).Count;
            }
            
            return quantity;
        }

        /// <summary>
        /// An item has a counter when the link settings list at least one "counter" reference for
        /// its code.
        /// </summary>
        public bool HasCounterByCode(int code)
        {            
            IList<string> references = linkSettings.GetReferences("counter", code);           
            
            return (references != null && references.Count > 0);
        }
        
        /// <summary>
        /// Only the first "counter" reference is used. If it does not parse as an integer, TryParse
        /// leaves counterCode at 0 and counter 0 is read.
        /// </summary>
        public int GetCounterQuantity(int code)
        {            
            IList<string> references = linkSettings.GetReferences("counter", code);

            if (references != null && references.Count > 0)
            {
                int counterCode;
                int.TryParse(references[0], out counterCode);
                return CounterService.GetValue(counterCode);
            }
            else
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Same lookup as GetCounterQuantity, but reads the counter's maximum; a counter without a
        /// maximum reports 0.
        /// </summary>
        public int GetCounterMaxQuantity(int code)
        {
            IList<string> references = linkSettings.GetReferences("counter", code);

            if (references != null && references.Count > 0)
            {
                int counterCode;
                int.TryParse(references[0], out counterCode);
                int? value = CounterService.GetMaxValue(counterCode);
                return (value == null) ? 0 :CounterService.GetMaxValue(counterCode).Value;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns how much the placed-item limit grows at the next step of the level step
        /// function. Example: if the user's level maps to index 0, Eval gives a current limit of 2
        /// and index 1 holds 4, the result is 4 − 2 = 2. When the user is already on the last step,
        /// or there is no lock or placed-item condition, it returns 0. The cast needs the
        /// condition's function to be a StepFunction.
        /// </summary>
        public int GetDeltaQuantity(BuyMethod buyMethod)
        {
            if (buyMethod.Lock != null)
            {
                var placedCondition = buyMethod.Lock.GetUnlockCondition<PlacedItemUnlockCondition>();
                if (placedCondition != null)
                {
                    var stepFunction = (StepFunction)placedCondition.Function;
                    var currentLevelIndex = stepFunction.GetValues().GetIndex(UserStatsFacade.GetLevelValue());
                    var nextLevelIndex = currentLevelIndex + 1;
                    if (stepFunction.GetValues().Count > nextLevelIndex)
                    {
                        var currentLimit = (int)placedCondition.Function.Eval(UserStatsFacade.GetLevelValue());
                        var nextLimit = (int)stepFunction.GetValues()[nextLevelIndex];
                        return nextLimit - currentLimit;
                    }
                }
            }

            return 0;
        }
        
        /// <summary>
        /// The cap on placed items at the user's current level; 0 when there is no lock or
        /// placed-item condition.
        /// </summary>
        public int GetItemCurrentMax(BuyMethod buyMethod)
        {
            if (buyMethod.Lock != null)
            {
                var placedCondition = buyMethod.Lock.GetUnlockCondition<PlacedItemUnlockCondition>();
                if (placedCondition != null)
                {
                    return (int)placedCondition.Function.Eval(UserStatsFacade.GetLevelValue());                    
                }
            }

            return 0;
        }
                
        /// <summary>
        /// Like the public lookups, a null Lock means no placed-item condition.
        /// </summary>
        private bool HasPlacedItemUnlockCondition(BuyMethod buyMethod)
        {
            if (buyMethod.Lock == null)
            {
                return false;
            }
            PlacedItemUnlockCondition placedCondition =
                buyMethod.Lock.GetUnlockCondition<PlacedItemUnlockCondition>();
            return (placedCondition != null);
        }
        
        /// <summary>
        /// GetWarehouseItems treats true as "unlocked" and negates it to get isLocked.
        /// </summary>
        public bool CheckBuyMethodLock(BuyMethod buyMethod)
        {
            return LockService.CheckLock(buyMethod.Lock);
        }

        /// <summary>
        /// Returns the key of the next step in the placed-item step function, which is the level at
        /// which the limit next changes. When there is no next step, or no placed-item condition,
        /// it falls back to the Xp level required by a user-stats condition. Without a lock, or
        /// with neither condition, it returns 0.
        /// </summary>
        public int GetLockLevel(BuyMethod buyMethod)
        {            
            if (buyMethod.Lock != null)
            {
                var placedCondition = buyMethod.Lock.GetUnlockCondition<PlacedItemUnlockCondition>();
                if (placedCondition != null)
                {
                    var stepFunction = (StepFunction)placedCondition.Function;
                    var currentLevelIndex = stepFunction.GetValues().GetIndex(UserStatsFacade.GetLevelValue());
                    var nextLevelIndex = currentLevelIndex + 1;
                    if (stepFunction.GetValues().Count > nextLevelIndex)
                    {
                        return (int)stepFunction.GetValues().GetKey(nextLevelIndex);
                    }
                }
                
                var userLevelCondition = buyMethod.Lock.GetUnlockCondition<UserStatsUnlockCondition>();
                if (userLevelCondition != null)
                {                    
                    return userLevelCondition.GetRequiredLevel(StatUnit.Xp);
                }
            }

            return 0;            
        }
        
        /// <summary>
        /// An item is new only while its offset goal exists and is not yet accomplished; an item
        /// with no such goal is never new.
        /// </summary>
        private bool IsWarehouseNewItem(int code)
        {
            var goalCode = code + GOAL_CODE;
            if (GoalService.FindGoal(goalCode) == null)
            {
                return false;
            }
            
            var accomplished = IsGoalAccomplished(goalCode);
            return !accomplished;
        }
        
        private bool IsGoalAccomplished(int goalCode)
        {
            Goal goal = GoalService.FindGoal(goalCode);
            return (goal != null && goal.CheckAccomplished());            
        }

        /// <summary>
        /// Counts only items that are unlocked and new among those GetWarehouseItems yields, so
        /// items it skips as full are not counted.
        /// </summary>
        public int GetNewItemsQuantity(string category)
        {
            var items = GetWarehouseItems(category);
            var quantity = 0;
            foreach (WarehouseItem item in items)
            {
                if (!item.Locked && IsWarehouseNewItem(item.Code))
                {
                    quantity++;
                }
            }
            
            return quantity;
        }

        public IEnumerable<WarehouseItem> GetWarehouseItems()
        {
            return GetWarehouseItems(null);
        }

        /// <summary>
        /// An iterator: nothing runs until the result is enumerated, and each enumeration reads the
        /// settings and services again. A null or empty category keeps every view definition.
        /// </summary>
        public IEnumerable<WarehouseItem> GetWarehouseItems(string category)
        {
            ViewSettings ViewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
            IEnumerable<ViewDefinition> viewDefList = ViewSettings.GetViewDefinitions();

            foreach (ViewDefinition viewDef in viewDefList)
            {
                if (string.IsNullOrEmpty(category) || viewDef.Tags.Contains(category))
                {
                    // Expects an item definition for every view code; its capability check follows
                    // immediately.
                    ItemDefinition itemDef = GetItemDefinition(viewDef.Code);

                    if (itemDef.HasCapability<IBuyable>())
                    {
                        // Always uses the buy method named "default"; the lock level, lock state
                        // and quantity limits below all come from it.
                        var buyMethod = GetBestBuyMethod(itemDef, "default");
                        int LockLevel = GetLockLevel(buyMethod);                        
                        bool isLocked = !CheckBuyMethodLock(buyMethod);
                        
                        bool hasCounter = HasCounterByCode(itemDef.Code);
                        int currentQuantity;
                        int maxQuantity;                        
                        // A counter-linked item takes its current amount from the counter. Its
                        // maximum is the full capacity of the storage that stocks it, or the
                        // counter's own maximum when no storage name is found.
                        if (hasCounter)
                        {                            
                            currentQuantity = GetCounterQuantity(itemDef.Code);
                            string storageName = GetStorageNameByStockedCode(itemDef.Code);
                            if (string.IsNullOrEmpty(storageName))
                            {                            
                                maxQuantity = GetCounterMaxQuantity(itemDef.Code);
                            }                            
                            else
                            {                                
                                maxQuantity = GetStorageFullCapacity(storageName);                               
                            }
                        } else
                        {
                            // Without a counter, items limited by a placed-item condition are
                            // counted across the condition's tags, and other items by family.
                            // Either way the maximum is the step-function cap for the user's
                            // level.
                            if (HasPlacedItemUnlockCondition(buyMethod))
                            {
                                currentQuantity = GetItemsQuantityByTag(buyMethod);
                            }
                            else
                            {
                                currentQuantity = GetItemsQuantity(itemDef.Code);
                            }                            
                            maxQuantity = GetItemCurrentMax(buyMethod);
                        }
                        
                        // GetBuyItemCosts lists a stat cost first, when there is one, then stock
                        // costs, then buyable-stock costs.
                        List<ItemCostResult> costResults = GetBuyItemCosts(itemDef.Code, buyMethod.Name);  

                        int deltaQuantity = GetDeltaQuantity(buyMethod);
                        ItemCostResult costResult = null;
                        // Because the stat cost is listed first and carries no stock code, an item
                        // with a stat cost always shows that cost. Otherwise the first stock cost
                        // whose item view type is not "constructor" is chosen.
                        foreach (ItemCostResult cost in costResults)
                        {
                            // We need to know the cost of the first StockTradeValue different than the constructor
                            if (cost.StockItemCost != 0)
                            {                                
                                var costView = GetViewDefinition(cost.StockItemCost);                                
                                if (costView.Type.Name != "constructor")
                                {
                                    costResult = cost;
                                    break;
                                }
                            }
                            else if (cost.StatCost != null)
                            {
                                costResult = cost;
                                break;
                            }
                        }
                                                                                        
                        // Falls back to the icon of the item this one transforms into when its own
                        // icon name is empty. The fallback applies only if the transform code is
                        // non-zero, differs from the item's own code and has a view definition.
                        var iconPath = viewDef.Type.Path + "Textures/" + viewDef.IconName;
                        if (string.IsNullOrEmpty(viewDef.IconName))
                        {
                            int nextItemCode = GetTransformItemCodeByCode(itemDef.Code);
                            
                            ViewDefinition nextItemView = null;
                            if (nextItemCode != itemDef.Code && nextItemCode != 0)
                            {
                                nextItemView = GetViewDefinition(nextItemCode);
                                if(nextItemView != null)
                                {
                                    iconPath = nextItemView.Type.Path + "Textures/" + nextItemView.IconName;
                                }
                            }
                        }

                        // Locked items are never flagged as new, even when their goal is still
                        // open.
                        bool markAsNew = !isLocked && IsWarehouseNewItem(itemDef.Code);

                        // Don't show the empty storage items in the hud.
                        if (currentQuantity == maxQuantity && deltaQuantity == 0)
                        {
                            continue;
                        }
                        
                        // costResult is null when no cost passed the filter above; an empty cost is
                        // shown then.
                        if (costResult == null)
                        {
                            costResult = new ItemCostResult((IStatUnit)null, 0, 0, null);
                        }
                        // The chosen cost fills the stat, stock code, amount and icon fields, next
                        // to the lock, quantity and new-item data gathered above.
                        WarehouseItem whItem = new WarehouseItem(itemDef.Code, viewDef.Name, iconPath, 
                            costResult.StatCost, costResult.StockItemCost, costResult.Quantity, costResult.IconName, 
                            LockLevel, isLocked, currentQuantity, maxQuantity, deltaQuantity, markAsNew);
                        
                        yield return whItem;
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds the cost list for a named buy method; a non-buyable item gives an empty list. It
        /// uses only the first stat trade value. It adds one entry for each stock or buyable-stock
        /// trade value whose code has a view definition. Stock entries also carry the stat unit
        /// found earlier, or null when there was none.
        /// </summary>
        public List<ItemCostResult> GetBuyItemCosts(int itemCode, string buyMethodName)
        {        
            var result = new List<ItemCostResult>();
            
            ItemDefinition itemDef = BuyFacade.GetItemDefinition(itemCode);
            
            if (itemDef.HasCapability<IBuyable>())
            {
                IBuyable buyableCapability = itemDef.GetCapability<IBuyable>();
                BuyMethod buyMethod = buyableCapability.GetBuyMethod(buyMethodName);
                
                IEnumerable<UserStatTradeValue> statTradeValues = TradeService.GetTradeValues<UserStatTradeValue>(buyMethod.Cost, null);               
                UserStatTradeValue statTradeValue = statTradeValues.FirstOrDefault();
                int quantity = 0;
                IStatUnit unit = null;
                string icon = null;
                if (statTradeValue != null)
                {                    
                    quantity = statTradeValue.Delta;
                    unit = statTradeValue.Unit;                    
                    // The stat's view definition supplies the cost icon; the stat unit needs a
                    // name for this lookup.
                    icon = ItemFacade.GetViewStatDefinition(unit.Name).IconName;
                    result.Add(new ItemCostResult(unit, 0, quantity, icon));
                }
                
                IEnumerable<StockTradeValue> stockTradeValues = TradeService.GetTradeValues<StockTradeValue>(buyMethod.Cost, null);               
                foreach (StockTradeValue stockTradeValue in stockTradeValues)
                {
                    if (stockTradeValue != null && ItemFacade.HasViewDefinition(stockTradeValue.Code))
                    {
                        quantity = stockTradeValue.Quantity;
                        int code = stockTradeValue.Code;
                        icon = GetViewDefinition(stockTradeValue.Code).IconName;
                        result.Add(new ItemCostResult(unit, code, quantity, icon));
                    }
                }
                
                IEnumerable<BuyableStockTradeValue> buyableStockTradeValues = TradeService.GetTradeValues<BuyableStockTradeValue>(buyMethod.Cost, null);               
                foreach (BuyableStockTradeValue buyableStockTradeValue in buyableStockTradeValues)
                {
                    if (buyableStockTradeValue != null && ItemFacade.HasViewDefinition(buyableStockTradeValue.Code))
                    {
                        quantity = buyableStockTradeValue.Quantity;
                        int code = buyableStockTradeValue.Code;
                        icon = GetViewDefinition(buyableStockTradeValue.Code).IconName;   
                        result.Add(new ItemCostResult(unit, code, quantity, icon));
                    }
                }                
            }
            
            return result;
        }

        /// <summary>
        /// Returns the credit price of an item's stat cost. With findBest, the name of the buy
        /// method found by GetBestBuyMethod is used when it is non-null; otherwise the given name
        /// is used. It throws when the item has no stat cost, and returns 0 when that cost is in a
        /// unit other than credits.
        /// </summary>
        public int GetCreditsByBuyableCost(int itemCode, string buyMethodName, bool findBest)
        {
            var buyMethod = findBest ? GetBestBuyMethod(itemCode, buyMethodName) : null;
            string name = (buyMethod == null) ? buyMethodName : buyMethod.Name;
            
            var statCost = BuyFacade.GetItemStatCost(itemCode, name);
            if (statCost == null)
            {
                throw new System.Exception("No stat cost for item " + itemCode);
            }

            return (statCost.Unit != StatUnit.Credits) ? 0 : statCost.Delta;
        }

        /// <summary>
        /// Loads the item settings on every call, resolves the definition by code, and delegates to
        /// the ICapable overload.
        /// </summary>
        public BuyMethod GetBestBuyMethod(int itemCode, string buyMethod)
        {
            ItemSettings ItemSettings = SettingsModel.Instance.GetSettings<ItemSettings>();
            ItemDefinition itemDef = ItemSettings.GetItemDefinition(itemCode);
            
            return GetBestBuyMethod(itemDef, buyMethod);
        }

        /// <summary>
        /// Either branch asks the buyable for the method with the given name. A capable without
        /// IBuyable gives null.
        /// </summary>
        public BuyMethod GetBestBuyMethod(ICapable capable, string buyMethod)
        {
            if (capable.HasCapability<IBuyable>())
            {
                IBuyable buyable = capable.GetCapability<IBuyable>();
                if (buyMethod != "default")
                {
                    return buyable.GetBuyMethod(buyMethod);
                }
                else
                {
                    return buyable.GetBuyMethod(buyMethod);
                }
            }

            return null;
        }

        /// <summary>
        /// Prices missing stock resources in credits. For each cost with a non-zero missing
        /// quantity whose trade value is a stock value, it multiplies the credit cost of that
        /// item's "resource" buy method by the missing amount. For example, 3 missing at 20 credits
        /// each adds 60. Other trade value types add nothing, and a resource with no stat cost
        /// makes GetCreditsByBuyableCost throw.
        /// </summary>
        public int ComputeTotalCredits(IEnumerable<CostStatus> costs)
        {            
            var total = 0;
            foreach (CostStatus cost in costs)
            {
                if (cost.MissingQuantity == 0)
                {
                    continue;
                }
                
                if (cost.TradeValue is StockTradeValue)
                {
                    var stockTradeValue = cost.TradeValue as StockTradeValue;
                    total += GetCreditsByBuyableCost(stockTradeValue.Code, "resource", true) * cost.MissingQuantity;
                }
            }
            
            return total;
        }
        
        public string GetStorageNameByStockedCode(int code)
        {
            return ItemFacade.GetStorageNameByStockedCode(code);
        }
        
        public int GetStorageFullCapacity(string storageName)
        {
            return ItemFacade.GetStorageFullCapacity(storageName);
        }

        /// <summary>
        /// Prepares the purchase of a building already placed on the current grid. It takes the
        /// first grid item with this code, so at least one must exist, and its controller must be
        /// an ItemController&lt;GameItemFacade&gt;. A BuyPreplacedInteractionStrategy is added to
        /// that item's game object and wired with the child animator, the controller and the item
        /// code. It also gets the interaction strategy defined by the item's view type for the
        /// current game state.
        /// </summary>
        public void BuyPreplaced(int itemCode)
        {
            var currentGridCode = GridFacade.GetCurrentGridCode();
            var budlingsWithCode = GridFacade.GetItemsByCode(currentGridCode, itemCode);
            var building = budlingsWithCode[0];
            var controller = ItemFacade.GetItemControllerById(building.Id);
            ItemController<GameItemFacade> component = (ItemController<GameItemFacade>)controller;
            
            var strategy = (BuyPreplacedInteractionStrategy) component.gameObject
                .AddComponent<BuyPreplacedInteractionStrategy>();            
            
            strategy.ItemAnimator = component.gameObject.GetComponentInChildren<DefaultItemAnimator>();
            ((Calnorex.Commons.Interaction.InteractionStrategy) strategy).Controller = controller;
                
            var buyPreplacedBehaviour = strategy as BuyPreplacedInteractionStrategy;
            buyPreplacedBehaviour.itemCode = itemCode;
                
            var viewDefinition = ItemFacade.GetViewDefinition(itemCode);
            var gameState = Context.Instance.GetObject<GameState>("gameState");
            // The strategy comes from the view type's state definition named after the current
            // game state, which is read from the shared context.
            buyPreplacedBehaviour.itemStrategy = viewDefinition.Type.GetStateDefinition(gameState.Current.Name).Strategy;
        }
    }
}
