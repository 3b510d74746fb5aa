/*
 * Adapts a UnitLevelModel to the ICardLevelModel a card reads, passing its unit level, highest
 * level, view level and rarity category straight through.
 */
using Calnorex.Game.Models.Capabilities.Rarities;

namespace Calnorex.Game.UI.Parts.Cards.Decorator
{
    /// <summary>
    /// The level of a unit at a level given, against the unit's highest.
    /// </summary>
    public class UnitLevelModelDecorator : ICardLevelModel
    {
        /// <summary>
        /// Each getter reads this model when called, so nothing is cached here.
        /// </summary>
        private readonly UnitLevelModel model;

        public UnitLevelModelDecorator(UnitLevelModel model)
        {
            this.model = model;
        }

        public int Level
        {
            get { return model.UnitLevel; }
        }

        public int MaxLevel
        {
            get { return model.UnitMaxLevel; }
        }

        public int ViewLevel
        {
            get { return model.UnitViewLevel; }
        }

        public RarityCategory RarityCategory
        {
            get { return model.RarityCategory; }
        }
    }
}
