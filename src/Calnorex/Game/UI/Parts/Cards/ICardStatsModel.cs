using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.UI.Parts.Cards
{
    /// <summary>
    /// Card model for display stats.
    /// </summary>
    public interface ICardStatsModel
    {
        /// <summary>
        /// Gets the stats of the unit.
        /// </summary>
        List<Tuple<string, string, string>> Stats { get; }
    }
}
