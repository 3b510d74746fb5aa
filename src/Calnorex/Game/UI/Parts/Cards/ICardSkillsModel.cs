using Calnorex.Game.UI.Parts.Cards.Decorators;

namespace Calnorex.Game.UI.Parts.Cards
{
    /// <summary>
    /// Card model for display skills.
    /// </summary>
    public interface ICardSkillsModel
    {
        /// <summary>
        /// Max level for unit.
        /// </summary>
        /// <value>The unit max level.</value>
        int UnitMaxLevel { get; }

        /// <summary>
        /// Gets the view level.
        /// </summary>
        /// <value>The view level.</value>
        int ViewLevel { get; }

        /// <summary>
        /// Current level of the unit on the card.
        /// </summary>
        int UnitLevel { get; }

        string UnitName { get; }

        /// <summary>
        /// The unit's two special skills shown on the card.
        /// </summary>
        UnitSpecialSkillInfo Skill1 { get; }
        UnitSpecialSkillInfo Skill2 { get; }
    }
}
