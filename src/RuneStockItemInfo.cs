using Calnorex.Game.Models.Units.Definitions;

/// <summary>
/// A rune in the player's stock, with how many of it there are.
/// </summary>
public class RuneStockItemInfo : RuneSlotItemInfo
{
	public RuneStockItemInfo(EquipmentDefinition definition, int quantity) : base(definition)
	{
		Quantity = quantity;
	}

	public int Quantity { get; set; }
}
