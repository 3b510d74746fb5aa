/*
 * Shows a card's element icon over its background and hides both when the element sub-model gives
 * no icon name. It does nothing when the model lacks IUnitElementModel.
 */
using Calnorex.Commons.UI.Parts;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.UI.Parts
{
    public class UICardElementPartController : UIPartController
    {
        public UISprite icon;
        public UISprite back;

        public override void Init(IUIPartModel model)
        {
            base.Init(model);
            if (model.HasModel<Cards.IUnitElementModel>())
                FillCategory(model.GetModel<Cards.IUnitElementModel>());
        }

        public void FillCategory(Cards.IUnitElementModel model)
        {
            icon.spriteName = model.ElementIcon;
            // Null and empty both hide the icon and its background; UnitCardModel returns an empty
            // string for units with no element.
            icon.gameObject.SetActive(!string.IsNullOrEmpty(model.ElementIcon));
            back.gameObject.SetActive(!string.IsNullOrEmpty(model.ElementIcon));
        }

        public override string Id
        {
            get { return UIPart.Element.Id; }
        }
    }
}
