/*
 * Item info card that also carries a quantity, added to its text values under the key quantity.
 */
using Calnorex.Commons.Models.Views.Definitions;
using System.Collections.Generic;

public class StockeableCard : ItemInfoCard
{
	public StockeableCard(): base()
	{
	}

	public override string ViewPrefab
	{
		get { return "Popups/StockableCard"; }
	}

	public int Quantity { get; protected set; }

	public static StockeableCard Create(StockeableCard card, ViewDefinition viewDefinition, int quantity)
	{
		card = card != null ? card : new StockeableCard();
		
		// The result of ItemInfoCard.Create is cast back, and Quantity is set on that result.
		card = ItemInfoCard.Create(card, viewDefinition) as StockeableCard;

		card.Quantity = quantity;
		
		return card;
	}

    public override Dictionary<string, object> GetLocReplaceObject()
    {
        Dictionary<string, object> replaceObjects = base.GetLocReplaceObject();

        replaceObjects.Add("quantity", Quantity);

        return replaceObjects;
    }
}
