/*
 * Extends the item trade value display data with a rarity category set once at construction.
 */
using Calnorex.Commons.Facades.Items;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Game.Facades.Items
{
    public class RuneTradeValueInfo : ItemTradeValueInfo
    {
        /// <summary>
        /// Public field, so callers can read or overwrite it after construction.
        /// </summary>
        public RarityCategory Rarity;

        public RuneTradeValueInfo(StockTradeValue tradeValue, string name, string type, string iconName, string atlasName, RarityCategory rarity)
            : base(tradeValue, name, type, iconName, atlasName)
        {
            Rarity = rarity;
        }
    }
}
