using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Models.Units.Definitions;

namespace Commons.Game.Models.Cards
{
    /// <summary>
	/// Defines a squad card when is attacking a village.  This is used in the squad selection popup.
	/// </summary>
    public class CombatSquadCard : UnitProductionCard
    {

        public CombatSquadCard() : base() { /* public default constructor */}

        public Team Team { get; protected set; }

		public override string ViewPrefab
		{
            // A locked squad uses the shared locked prefab, whatever its team or stock.
            get { return Locked ? "Popups/LockedCard" : "Popups/Combat/CombatCard"; }
		}

		/// <param name="currentStock">Number of available squads</param>
		public static CombatSquadCard Create(Team team, UnitDefinition unitDefinition, UnitFacade.UnitType unitType, ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel, int currentStock, bool locked)
		{
			var card = new CombatSquadCard();
			// SetUnitDefinition assigns UnitType again from the same argument, so this line only
			// makes the order explicit.
			card.UnitType = unitType;
			card.Team = team;
			card.currentStock = currentStock;
			card.SetUnitDefinition(viewDefinition.Code, unitDefinition, unitType, unitLevel, unitMaxLevel);
			card.SetViewDefinition(viewDefinition, unitLevel);
			card.Locked = locked;
			return card;
		}
    }
}
