/*
 * Two card part controllers read a card's unit category sub-model: one sets the category icon
 * sprite, the other tints a sprite with the unit color of the card's rarity. Both leave their
 * sprite untouched when the model does not offer IUnitCategoryModel.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Settings.Views;
using Calnorex.Game.Settings;

namespace Calnorex.Game.UI.Parts
{
    public class UICardCategoryPartController : UIPartController
    {
        public UISprite icon;

        public override void Init(IUIPartModel model)
        {
            base.Init(model);
            if (model.HasModel<Cards.IUnitCategoryModel>())
                FillCategory(model.GetModel<Cards.IUnitCategoryModel>());
        }

        public void FillCategory(Cards.IUnitCategoryModel model)
        {
            // A null CategoryIcon sets a null sprite name.
            icon.spriteName = model.CategoryIcon;
        }
    }

    public class UICardColorCategoryPartController : UIPartController
    {
        public UISprite color;

        public override void Init(IUIPartModel model)
        {
            base.Init(model);
            if (model.HasModel<Cards.IUnitCategoryModel>())
                FillCategory(model.GetModel<Cards.IUnitCategoryModel>());
        }

        public void FillCategory(Cards.IUnitCategoryModel model)
        {
            var settings = SettingsModel.Instance.GetSettings<RarityViewSettings>();
            // The rarity view is found by the rarity id in the view settings, and its unit color
            // tints the sprite.
            color.color = settings.GetRarityView(model.RarityCategory.Id).UnitColor;
        }
    }
}
