/*
 * Adapts an equipment card model to the card level interface; every property reads through to the
 * wrapped model at each access, so it shows the model's current values and nothing is copied.
 */
using Calnorex.Game.Models.Capabilities.Rarities;

namespace Calnorex.Game.UI.Parts.Cards.Decorator
{
    /// <summary>
    /// The level of a piece of equipment against its highest.
    /// </summary>
    public class EquipmentLevelModelDecorator : ICardLevelModel
    {
        private readonly EquipmentCardModel model;

        public EquipmentLevelModelDecorator(EquipmentCardModel model)
        {
            this.model = model;
        }

        public int Level
        {
            get { return model.Level; }
        }

        public int MaxLevel
        {
            get { return model.MaxLevel; }
        }

        public int ViewLevel
        {
            get { return model.ViewLevel; }
        }

        public RarityCategory RarityCategory
        {
            get { return model.RarityCategory; }
        }
    }
}
