using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Models.Units.Definitions;

namespace Commons.Game.Models.Cards
{
    /// <summary>
	/// Defines a ship card when is attacking a runaway village.  This is used in the squad selection popup.
	/// </summary>
	public class SeaCombatCard : ShipCard
    {

        public SeaCombatCard() : base() { /* public default constructor */}

        public Team Team { get; protected set; }

		public override string ViewPrefab
		{
            get { return Locked ? "Popups/LockedCard" : "Popups/SeaCombat/SeaCombatCard"; }
		}

		/// <param name="currentStock">Number of available squads</param>
		public static SeaCombatCard Create(Team team, ViewDefinition viewDefinition, ShipViewDefinition unitDefinition, int unitLevel, int unitMaxLevel, int currentStock)
		{
			var card = new SeaCombatCard();
			card.UnitType = UnitFacade.UnitType.Ship;
			card.Team = team;
			card.currentStock = currentStock;
			// Resolves to ShipCard.SetUnitDefinition because unitDefinition is a
			// ShipViewDefinition, so stats come from the ship level table.
			card.SetUnitDefinition(viewDefinition.Code, unitDefinition, card.UnitType, unitLevel, unitMaxLevel);
			card.SetViewDefinition(viewDefinition, unitLevel);
			card.Locked = false;
			return card;
		}
    }
}
