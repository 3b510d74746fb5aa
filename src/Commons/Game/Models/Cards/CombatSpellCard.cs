using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Units.Definitions;

namespace Commons.Game.Models.Cards
{
	/// <summary>
	/// Defines a spell card when is attacking a village.
	/// </summary>
	public class CombatSpellCard : SpellCard
	{
		public CombatSpellCard(): base()
		{
		}

		public override string ViewPrefab
		{
			get { return "Popups/Combat/CombatSpellCard"; }
		}

		/// <param name="currentStock">Number of available spells</param>
		public static CombatSpellCard Create(SpellDefinition spellDefinition, ViewDefinition viewDefinition, int currentStock)
		{
			// Built directly rather than through SpellCard.Create, because that factory returns a
			// plain SpellCard, not this subclass.
			var card = new CombatSpellCard();
			card.ItemCode = spellDefinition.Code;
			card.SpellName = viewDefinition.Name;
			card.CurrentStock = currentStock;
			card.IconName = viewDefinition.IconName;
			return card;
		}
	}
}
