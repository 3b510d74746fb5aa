/*
 * Card model for the hero unit, built from the hero's current level and equipped items read from
 * HeroFacade and UnitSettings. Its text values add the button type to the base unit values.
 */
using System.Collections.Generic;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Units;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Cards;

namespace Commons.Game.Models.Cards
{
	public class ShogunCard : UnitProductionCard
	{
		public ShogunCard() : base() { /* public default constructor */}

        public override string ViewPrefab
        {
            get { return "Popups/Combat/ShogunCard"; }
        }

        public ButtonType Button { get; protected set; }

        public static ShogunCard Create(UnitDefinition unitDefinition, ViewDefinition viewDefinition, ButtonType type = ButtonType.Deploy)
        {
			HeroFacade     heroFacade   = Context.Instance.GetObject<HeroFacade>("heroFacade");
			UnitSettings   unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
			int            heroLevel    = heroFacade.GetCurrentLevel();
            IEnumerable<int>    equipedItems = heroFacade.GetEquippedItems();
            // Equipments must be assigned before SetUnitDefinition, which passes them to the Unit
            // that computes the stats.
            List<Equipment> equipments = new List<Equipment>();
            foreach(int equipedItem in equipedItems)
            {
                // Each equipped id becomes one Equipment built from its settings definition, with
                // 1 as the second argument.
                equipments.Add(new Equipment (unitSettings.GetEquipmentDefinition(equipedItem),1));
            }
			var card = new ShogunCard();
            card.Equipments = equipments;
			// Uses the overload that leaves UnitType unset; the item code comes from the unit
			// definition and the max level is 0.
			card.SetUnitDefinition(unitDefinition.Code, unitDefinition, heroLevel, 0);
			card.SetViewDefinition(viewDefinition, heroLevel);
            card.Button = type;
			return card;
        }

        public override Dictionary<string, object> GetLocReplaceObject()
        {
            Dictionary<string, object> replaceObjects = base.GetLocReplaceObject();

            replaceObjects.Add("buttonType", Button.ToString());

            return replaceObjects;
        }
    }
}
