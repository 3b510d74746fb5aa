/*
 * Draws a card's level as a row of star prefabs in a grid, each star named for the card's rarity.
 * Init only adds stars and Clear removes them, so reusing a card needs Clear before a new Init to
 * avoid extra stars.
 */
using Calnorex.Commons.Injection;
using UnityEngine;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Game.UI.Parts
{
    public class UICardLevelPartController : UIPartController
    {
        public UIGrid holder;
        public GameObject cardStarPrefab;

        public override void Init(IUIPartModel model)
        {
            base.Init(model);
            if (model.HasModel<Cards.ICardLevelModel>())
                FillLevel(model.GetModel<Cards.ICardLevelModel>());
        }

        public override void Clear()
        {
            base.Clear();
            if (holder != null)
                for (int i = 0; i < holder.transform.childCount; i++)
                    GameObject.Destroy(holder.transform.GetChild(i).gameObject);
        }

        private void FillLevel(Cards.ICardLevelModel model)
        {
            // A negative MaxLevel marks a card without leveling, which draws ViewLevel stars, all
            // lit. Example: MaxLevel 5 and Level 3 draw five stars with three lit; MaxLevel -1 and
            // ViewLevel 2 draw two lit stars.
            int levelsValue = model.MaxLevel >= 0 ? model.MaxLevel : model.ViewLevel;
            int litStars = model.MaxLevel >= 0 ? model.Level : model.ViewLevel;

            for (int i = 0; i < levelsValue; i++)
            {
                GameObject l = GameObject.Instantiate(cardStarPrefab);
                l.transform.AttachToParent(holder.transform);

                UISprite star = l.GetComponentByName<UISprite>("star");
                // The sprite name is the rarity id followed by "Star".
                star.spriteName = model.RarityCategory.Id + "Star";

                star.gameObject.SetActive(i < litStars);
            }
            holder.repositionNow = true;
        }
        public void RepositionGrid()
        {
            holder.repositionNow = true;
        }
    }
}
