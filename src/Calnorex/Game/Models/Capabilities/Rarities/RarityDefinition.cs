#region

using Calnorex.Commons.Models.Capabilities;

#endregion

namespace Calnorex.Game.Models.Capabilities.Rarities
{
    /// <summary>
    /// Item settings "rarity": the item's rarity, and its weight when items are drawn by rarity.
    /// </summary>
    public class RarityDefinition : ICapability
    {
        public RarityDefinition(string categoryId, int selectorWeight)
        {
            Category = RarityCategory.GetById(categoryId);
            SelectorWeight = selectorWeight;
        }

        public string Name
        {
            get { return "rarity"; }
        }

        public RarityCategory Category { get; private set; }

        public RarityCategory RarityCategory
        {
            get { return Category; }
        }

        public int SelectorWeight { get; private set; }
    }
}
