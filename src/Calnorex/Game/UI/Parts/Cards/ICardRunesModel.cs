using System.Collections.Generic;
using Calnorex.Game.Facades.Runes;

namespace Calnorex.Game.UI.Parts.Cards
{
    /// <summary>
    /// Card model for display runes.
    /// </summary>
    public interface ICardRunesModel
    {
        /// <summary>
        /// Gets a value indicating whether this instance uses rune.
        /// </summary>
        bool UsesRunes { get; }

        /// <summary>
        /// Gets the list of equipped runes information.
        /// </summary>
        /// <returns>The list of equipped runes information.</returns>
        List<RuneInfo> GetEquippedRunesInfo();

        /// <summary>
        /// Gets the count of the unlocked slots for runes.
        /// </summary>
        /// <returns>The amount of unlocked slots for the runes.</returns>
        int GetUnlockedRunesSlotsCount();
    }
}
