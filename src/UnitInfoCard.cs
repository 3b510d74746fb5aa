/*
 * Unit card for the info popup, adding a quantity to the base unit stats and text values.
 */
using System.Collections.Generic;
using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Commons.Game.Models.Cards;

public class UnitInfoCard : UnitProductionCard
{
	public UnitInfoCard(): base()
	{
	}

	public override string ViewPrefab
	{
		get { return "Popups/UnitInfoCard"; }
	}

	public int Quantity { get; protected set; }

	public static UnitInfoCard Create(UnitInfoCard card, UnitDefinition unitDefinition, UnitFacade.UnitType unitType,  ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel, bool hasLevel, int quantity)
	{
		// A passed card is reused and refilled; null creates a new one.
		card = card != null ? card : new UnitInfoCard();

		card.Quantity = quantity;
        card.SetUnitDefinition(viewDefinition.Code, unitDefinition, unitType, unitLevel, unitMaxLevel);
        card.SetViewDefinition(viewDefinition, unitLevel);
		// UnitType and HasLevel below hide the base properties: SetUnitDefinition fills the base
		// UnitType while these lines fill this class's, and the base HasLevel stays false.
		card.UnitType = unitType;
        card.HasLevel = hasLevel;
		return card;
	}

    public UnitFacade.UnitType UnitType { get; set; }
    public bool HasLevel { get; set; }

    public override Dictionary<string, object> GetLocReplaceObject()
    {
        Dictionary<string, object> replaceObjects = base.GetLocReplaceObject();

        replaceObjects.Add("quantity", Quantity);

        return replaceObjects;
    }
}
