/*
 * Unit info card for the dojo. It also fills the grid at costsBarInfo/grid when the card has
 * costs. Card must be a UnitProductionCard, or the cast throws.
 */
using Commons.Game.Models.Cards;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Models;
using Calnorex.Game.Characters.Factory;

public class DojoCardView : UnitInfoCardView
{
	public override void Refresh()
	{
		base.Refresh();

		var card = (UnitProductionCard)Card;
		if (card.Costs != null)
		{
			FillCostsGrid(FrontFace.GetComponentByName<UIGrid>("costsBarInfo/grid"), card.Costs);
		}
	}
}
