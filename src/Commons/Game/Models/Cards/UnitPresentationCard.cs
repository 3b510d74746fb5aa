/*
 * Card model for presenting a unit, carrying a team alongside the stats and view data from
 * UnitProductionCard.
 */
using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Models.Units.Definitions;

namespace Commons.Game.Models.Cards
{
	/// <summary>
	/// Defines a squad card when is attacking a village.  This is used in the squad selection popup.
	/// </summary>
	public class UnitPresentationCard : UnitProductionCard
	{
		public UnitPresentationCard(): base()
		{
		}

        public Team Team { get; protected set; }

		/// <summary>
		/// Always the same prefab, whatever the lock state.
		/// </summary>
		public override string ViewPrefab
		{
            get { return "Popups/Combat/UnitPresentationCard"; }
		}

		/// <summary>
		/// Sets no stock or lock, so the card stays unlocked and its unitCount text reads "0".
		/// </summary>
		public static UnitPresentationCard Create(Team team, UnitDefinition unitDefinition, UnitFacade.UnitType unitType, ViewDefinition viewDefinition, int unitLevel, int unitMaxLevel)
		{
			var card = new UnitPresentationCard();
			card.UnitType = unitType;
			card.Team = team;
			card.SetUnitDefinition(viewDefinition.Code, unitDefinition, unitType, unitLevel, unitMaxLevel);
			card.SetViewDefinition(viewDefinition, unitLevel);

			return card;
		}
    }
}
