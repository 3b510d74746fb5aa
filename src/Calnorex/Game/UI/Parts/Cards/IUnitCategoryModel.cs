using Calnorex.Game.Models.Capabilities.Rarities;

namespace Calnorex.Game.UI.Parts.Cards {

    /// <summary>
    /// Interface for unit category.
    /// </summary>
    public interface IUnitCategoryModel {

        /// <summary>
        /// Gets the icon of the category.
        /// </summary>
        /// <value>The category icon.</value>
        string CategoryIcon { get; }

        /// <summary>
        /// Gets the rarity category.
        /// </summary>
        /// <value>The rarity category.</value>
        RarityCategory RarityCategory { get; }
    }
}
