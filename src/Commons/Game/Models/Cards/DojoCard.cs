/*
 * Card model for unit training, adding production time, quantity and a button type to the unit
 * stats of UnitProductionCard. The short Create fills the stats and view data. The long one calls
 * it and then adds costs and production values. GetLocReplaceObject extends the base text values
 * with these fields for the view.
 */
using System.Collections.Generic;
using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Commons.Locale;
using Calnorex.Game.Models.Cards;

namespace Commons.Game.Models.Cards
{
	public class DojoCard : UnitProductionCard
	{
		public DojoCard() : base() { /* public default constructor */}

		public override string ViewPrefab
		{
            get { return Locked ? "Popups/LockedCard" : "Popups/DojoCard"; }
		}

		public int ProductionTimeSecs { get; protected set; }

		public int ProductionQuantity { get; protected set; }

		public ButtonType Button { get; protected set; }

		// Used to build shipyard popup with train button
		public static DojoCard Create(UnitDefinition unitDefinition, UnitFacade.UnitType unitType, ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel, bool hasLevel, int currentStock, List<ItemInfo> costs, int productionTimeSecs, int productionQuantity, ButtonType type)
		{
			// The inner call sets Button to Train, but it is replaced below with the caller's
			// type; locked is always false on this path.
			var card = Create(unitDefinition, unitType, viewDefinition, unitLevel, unitMaxLevel, hasLevel, false, currentStock, ButtonType.Train);
			card.Costs = costs;
			card.ProductionTimeSecs = productionTimeSecs;
			card.ProductionQuantity = productionQuantity;
			card.Button = type;

			return card;
		}

		// Used to build trainUnitsPopup
		public static DojoCard Create(UnitDefinition unitDefinition, UnitFacade.UnitType unitType, ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel, bool hasLevel, bool locked, int currentStock, ButtonType type = ButtonType.Train)
		{
			var card = new DojoCard();

			card.SetUnitDefinition(viewDefinition.Code, unitDefinition, unitType, unitLevel, unitMaxLevel);
			card.SetViewDefinition(viewDefinition, unitLevel);
			card.Locked = locked;
			card.currentStock = currentStock;
			card.Button = type;
			card.HasLevel = hasLevel;

			return card;
		}

        public override Dictionary<string, object> GetLocReplaceObject()
        {
            Dictionary<string, object> replaceObjects = base.GetLocReplaceObject();

            // Keys must differ from those the base already added, since Dictionary.Add throws on a
            // duplicate.
            replaceObjects.Add("trainQuantity", ProductionQuantity);
			I18n i18n = Context.Instance.GetObject<I18n>("i18n");
			// Production seconds are formatted with the I18n object fetched from Context under the
			// key i18n.
			replaceObjects.Add("time", DateTimeHelper.RoundFloorFormat(ProductionTimeSecs, i18n));
			replaceObjects.Add("buttonType", Button.ToString());

			return replaceObjects;
        }
    }
}
