using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units.Definitions;

/// <summary>
/// A rune worn in a slot of a unit: its definition, view and rarity.
/// </summary>
public class RuneSlotItemInfo
{
	public RuneSlotItemInfo(EquipmentDefinition definition)
	{
		GameItemFacade itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
		Definition = definition;
		ViewDef = itemFacade.GetViewDefinition(definition.Code);
		Rarity = itemFacade.GetRarityCategory(definition.Code);
	}

	public EquipmentDefinition Definition { get; private set; }

	public ViewDefinition ViewDef { get; private set; }

	public RarityCategory Rarity { get; private set; }
}
