using Calnorex.Game.Models.Capabilities.Rarities;

namespace Calnorex.Game.UI.Parts.Cards {
    /// <summary>
    /// Card model for display level.
    /// </summary>
    public interface ICardLevelModel {

        /// <summary>
        /// Gets the level.
        /// </summary>
        int Level { get; }

        /// <summary>
        /// Gets the max level.
        /// </summary>
        int MaxLevel { get; }

        /// <summary>
        /// Gets the level of the view.
        /// </summary>
        int ViewLevel { get; }

        /// <summary>
        /// Gets the category of the rarity.
        /// </summary>
        RarityCategory RarityCategory { get; }
    }
}
