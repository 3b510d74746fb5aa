using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;

namespace Calnorex.Game.UI.Parts.Cards
{
    /// <summary>
    /// Card model for cost.
    /// </summary>
    public interface ICardCostModel
    {
        /// <summary>
        /// Gets a value indicating whether this instance has a producing time.
        /// </summary>
        bool HasProducingTime { get; }

        /// <summary>
        /// Gets the costs.
        /// </summary>
        IEnumerable<ItemInfo> Costs { get; }

        /// <summary>
        /// Determines whether the cost is missing.
        /// </summary>
        /// <returns><c>true</c> if the cost is missing; otherwise, <c>false</c>.</returns>
        /// <param name="itemInfo">Item info.</param>
        bool IsMissingCost(ItemInfo itemInfo);
    }
}
