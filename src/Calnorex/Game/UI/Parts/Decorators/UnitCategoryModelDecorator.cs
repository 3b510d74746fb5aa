/*
 * Exposes a unit card model through the unit category interface, reading the icon and rarity from
 * the model on each access rather than holding copies.
 */
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.UI.Parts.Cards;

namespace Calnorex.Game.UI.Parts.Decorators
{
    /// <summary>
    /// The category of a unit's card: its icon and rarity.
    /// </summary>
    public class UnitCategoryModelDecorator : IUnitCategoryModel
    {
        private readonly UnitCardModel model;

        public UnitCategoryModelDecorator(UnitCardModel model)
        {
            this.model = model;
        }

        public string CategoryIcon
        {
            get { return model.CategoryIcon; }
        }

        public RarityCategory RarityCategory
        {
            get { return model.RarityCategory; }
        }
    }
}
