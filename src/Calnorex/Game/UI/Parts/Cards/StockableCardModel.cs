/*
 * Shared base for cards that show a stocked item: it keeps the item code, view definition, button
 * type, display mode and an optional producing building, and reads stock, rarity and costs from
 * the item facade resolved at construction. Subclasses supply the prefab, the level rules and the
 * decorator dictionary behind HasModel, GetModel and TryGetModel. GetCosts also records the
 * production time, which GetLocReplaceObject then adds to the locale values, so "time" appears
 * only if GetCosts ran first.
 */
using Calnorex.Commons.Injection;
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.UI;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Contexts;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Items;
using Calnorex.Game.Models.Cards;

namespace Calnorex.Game.UI.Parts.Cards
{
    public abstract class StockableCardModel : ICard, ICardStockable, IUIPartModel
    {
        /// <summary>
        /// Resolved once per instance from the injection context at field initialization, before
        /// any constructor body runs.
        /// </summary>
        public Calnorex.Game.Facades.Items.GameItemFacade ItemFacade = Context.Instance.GetObject<Calnorex.Game.Facades.Items.GameItemFacade>("itemFacade");
        private I18n I18n = Context.Instance.GetObject<I18n>("i18n");

        /// <summary>
        /// Stays null until GetCosts runs with a positive building code.
        /// </summary>
        public int? ProductionTimeSecs;

        public StockableCardModel(int itemCode,
                                  ViewDefinition viewDefinition,
                                  ButtonType button,
                                  StockableCardMode viewMode, int buildingCode = 0)
        {
            this.ItemCode = itemCode;
            this.ViewDefinition = viewDefinition;
            this.button = button;
            this.ViewMode = viewMode;
            this.buildingCode = buildingCode;
        }

        public ViewDefinition ViewDefinition { get; private set; }

        /// <summary>
        /// decorators is never set in this class; a subclass constructor must assign it before any
        /// of these lookups runs.
        /// </summary>
        public bool HasModel<T>()
        {
            return decorators.ContainsKey(typeof(T));
        }

        public virtual T GetModel<T>()
        {
            return (T)decorators[typeof(T)];
        }

        public bool TryGetModel<T>(out T model)
        {
            object result;
            model = default(T);
            if (decorators.TryGetValue(typeof(T), out result))
            {
                model = (T)result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a sub-model interface type to the object that implements it for this card.
        /// </summary>
        protected Dictionary<Type, object> decorators;

        private ButtonType button;
        /// <summary>
        /// Zero or less means the card has no producing building, so no costs or production time
        /// are looked up.
        /// </summary>
        protected int buildingCode;

        public virtual List<ItemInfo> GetCosts()
        {
            // For example, an inventory card built without a building code gets null here.
            if (buildingCode <= 0)
                return null;

            // Kept for GetLocReplaceObject, which adds "time" only when this value is non-null.
            ProductionTimeSecs = GetProductionTime(ItemCode, buildingCode);

            string itemAction = ItemActions.GetAction("build", ItemCode.ToString());
            // The costs are those of the "build" action for this item code, taken in the
            // building's "Waiting" state.
            return ItemFacade.GetItemCosts(buildingCode, "Waiting", itemAction, new BasicOperationContext());
        }

        public string Id
        {
            get { return ViewDefinition.Name; }
        }

        public string IconName
        {
            get { return ViewDefinition.IconName; }
        }

        public string IconAtlas
        {
            get { return ViewDefinition.AtlasName; }
        }

        public int ItemCode { get; private set; }

        public IUIPartModel Model
        {
            get { return this; }
        }

        public StockableCardMode ViewMode { get; private set; }

        public bool Locked
        {
            // Only the Locked mode counts as locked.
            get { return ViewMode == StockableCardMode.Locked; }
        }

        public virtual int CurrentStock
        {
            get
            {
                // Read live from the facade, so the stock follows changes without rebuilding the
                // card.
                return ItemFacade.GetItemStockQuantityByCode(ItemCode);
            }
        }

        public abstract string ViewPrefab { get; }
        public abstract bool CanImproveLevels { get; }
        public abstract int CurrentLevel { get; }


        /// <summary>
        /// Builds the values used to fill localized card texts; subclasses add their own keys on
        /// top of these.
        /// </summary>
        public virtual Dictionary<string,object> GetLocReplaceObject()
        {
            var returnValue = new Dictionary<string, object>();
            returnValue.Add("itemName", ViewDefinition.Name);
            if (ProductionTimeSecs != null)
                returnValue.Add("time", DateTimeHelper.RoundFloorFormat((int)ProductionTimeSecs, I18n));
            returnValue.Add("buttonType", button.ToString());
            // The name of the item's rarity category, looked up by item code on each call.
            returnValue.Add("rarityType", ItemFacade.GetRarityCategory(ItemCode).Name);
            returnValue.Add("unitCount", CurrentStock);
            return returnValue;
        }

        public virtual Dictionary<string,string> GetNameReplace()
        {
            // Empty by default, meaning no name substitutions.
            return new Dictionary<string, string>();
        }

        private int GetProductionTime(int itemCode, int buildingCode)
        {
            // The producing state key is "{itemCode}-{level}", for example "42-3"; a unit that
            // cannot level (CurrentLevel -1) is produced at level 1, as its producer asks.
            return ItemFacade.StateTransitionTimeByCode(buildingCode, ItemStates.GetState("Producing", string.Format("{0}-{1}", itemCode, CanImproveLevels ? CurrentLevel : 1)));
        }

        #region Mesh Portrait

        /// <summary>
        /// Same icon name as IconName, exposed for portrait decorators.
        /// </summary>
        public string PortraitImageName
        {
            get { return ViewDefinition.IconName; }
        }

        #endregion
    }
}
