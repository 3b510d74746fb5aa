using Calnorex.Game.UI.Parts.Cards;

namespace Calnorex.Game.UI.Parts.Decorators
{
    /// <summary>
    /// The element of a unit's card: its icon.
    /// </summary>
    public class UnitElementModelDecorator : IUnitElementModel
    {
        private readonly UnitCardModel model;

        public UnitElementModelDecorator(UnitCardModel model)
        {
            this.model = model;
        }

        public string ElementIcon
        {
            get { return model.ElementIcon; }
        }
    }
}
