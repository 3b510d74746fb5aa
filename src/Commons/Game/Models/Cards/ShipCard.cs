/*
 * Card model for ships that reuses DojoCard's production fields and adds cannons, speed, quantity
 * and an info-card flag. The long Create calls the short one, then sets costs, production values,
 * Quantity 1 and the flag; the short one leaves Quantity at 0. ViewPrefab checks the locked prefab
 * first, then the unit info prefab, then the training prefab. Ship stats come from a
 * ShipViewDefinition through this class's own SetUnitDefinition overload rather than from a Unit.
 */
using System.Collections.Generic;
using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Commons.Locale;
using Calnorex.Game.Models.Cards;

namespace Commons.Game.Models.Cards
{
    public class ShipCard : DojoCard
    {
        public ShipCard() : base() { /* public default constructor */}

        /// <summary>
        /// Set only by the long Create, so cards from the short one never use the info prefab.
        /// </summary>
        bool isInfoCard;

        public override string ViewPrefab
        {
            get 
            { 
                string viewPrefab;

                if (Locked) {
                    viewPrefab = "Popups/LockedCard";
                } else if (isInfoCard) {
                    viewPrefab = "Popups/UnitInfoCard";
                } else {
                    viewPrefab = "Popups/DojoCard";
                }

                return viewPrefab; 
            }
        }

        public int Cannons { get; private set; }
        public int Speed { get; private set; }
        public int Quantity { get; private set; }

        public static ShipCard Create(ShipViewDefinition unitDefinition, UnitFacade.UnitType unitType, ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel, bool hasLevel, int currentStock, List<ItemInfo> costs, int productionTimeSecs, int productionQuantity, bool IsInfoCard, ButtonType type)
        {
            // Resolves to the ShipViewDefinition overload below; Button starts as Build and is
            // then replaced by the caller's type.
            var card = Create(unitDefinition, unitType, viewDefinition, unitLevel, unitMaxLevel, hasLevel, false, currentStock, ButtonType.Build);
            card.Costs = costs;
            card.ProductionTimeSecs = productionTimeSecs;
            card.ProductionQuantity = productionQuantity;
            card.Button = type;
            card.Quantity = 1;
            card.isInfoCard = IsInfoCard;

            return card;
        }

        // Used to build trainUnitsPopup
        public static ShipCard Create(ShipViewDefinition unitDefinition, UnitFacade.UnitType unitType, ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel, bool hasLevel, bool locked, int currentStock, ButtonType type = ButtonType.Build)
        {
            var card = new ShipCard();

            card.SetUnitDefinition(viewDefinition.Code, unitDefinition, unitType, unitLevel, unitMaxLevel);
            card.SetViewDefinition(viewDefinition, unitLevel);
            card.Locked = locked;
            card.currentStock = currentStock;
            card.Button = type;
            card.HasLevel = hasLevel;

            return card;
        }

        /// <summary>
        /// Unlike the base version, it builds no Unit, so UnitCategory, DamageReduction,
        /// MagicResistance, CriticalChance and AttackType keep their defaults.
        /// </summary>
        public void SetUnitDefinition(int itemCode, ShipViewDefinition unitDefinition, UnitFacade.UnitType unitType, int unitLevel, int unitMaxLevel)
        {
            ItemCode = itemCode;
            UnitLevel = unitLevel;
            UnitMaxLevel = unitMaxLevel;
            UnitType = unitType;

            // With no definition, only the code, levels and type are set; HP, damage, cannons and
            // speed stay 0.
            if (unitDefinition == null)
                return;

			// A ship's stats are those of its initial upgrade, as ShipFacade reads them.
			ShipViewUpgradeDefinition levelStatsDefinition = unitDefinition.GetUpgrade();

			HP             = levelStatsDefinition.Hp;
			// Damage scales with the unit level, while HP and speed come from the upgrade whatever
			// the level is.
			MinDamage      = unitDefinition.GetMinDamage(unitLevel);
			MaxDamage      = unitDefinition.GetMaxDamage(unitLevel);
            Cannons        = 6;
            Speed          = (int)levelStatsDefinition.LinearSpeed;
        }

        public override Dictionary<string, object> GetLocReplaceObject()
        {
            Dictionary<string, object> replaceObjects = base.GetLocReplaceObject();

            replaceObjects.Add("quantity", Quantity);

            return replaceObjects;
        }
    }
}
