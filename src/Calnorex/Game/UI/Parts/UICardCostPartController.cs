/*
 * Fills a card's cost row: when the model offers ICardCostModel it shows or hides the production
 * time holder and builds one icon per cost in a grid. Each icon shows either its "avail" or its
 * "missing" variant, with the quantity passed to its locale filler and the item's sprite set on
 * the visible variant.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.UI.Parts.Cards;

namespace Calnorex.Game.UI.Parts
{
    public class UICardCostPartController : UIPartController
    {
        public GameObject cardCostIconPrefab;
        public GameObject timeHolder;
        public UIGrid costHolder;

        public override void Init(IUIPartModel model)
        {
            base.Init(model);
            if (model.HasModel<ICardCostModel>())
            {
                var costModel = model.GetModel<ICardCostModel>();
                // timeHolder is optional in the prefab; without it only the costs are filled.
                if (timeHolder != null)
                    timeHolder.SetActive(costModel.HasProducingTime);
                
                FillCosts(costHolder, costModel);
            }

        }

        public override string Id
        {
            get { return UIPart.CardCost.Id; }
        }

        protected void FillCosts(UIGrid grid, ICardCostModel model)
        {
            // Old icons are destroyed first so a repeated Init does not stack icons; Unity removes
            // them at the end of the frame.
            foreach (Transform t in grid.transform)
                GameObject.Destroy(t.gameObject);

            foreach (var i in model.Costs)
            {
                // Asked once per cost so the variant toggle and the sprite choice agree.
                bool itemIsMissing = model.IsMissingCost(i);
                GameObject ci = GameObject.Instantiate(cardCostIconPrefab);
                ci.transform.AttachToParent(grid.transform);

                GameObject available = ci.GetGameObjectByName("avail");
                GameObject missing = ci.GetGameObjectByName("missing");

                available.SetActive(!itemIsMissing);
                missing.SetActive(itemIsMissing);

                var quantify = new Dictionary<string, object>()
                {
                    { "quantity", i.quantity }
                };

                ci.GetComponent<LocaleFiller>().Refresh(quantify);
                UISprite spriteToFill;
                if (itemIsMissing)
                    spriteToFill = missing.GetComponentByName<UISprite>("iconSize/icon");
                else
                    spriteToFill = available.GetComponentByName<UISprite>("iconSize/icon");

                NGUIUtils.ChangeSprite(spriteToFill, i.atlasName, i.iconName);
            }
            // Tells the grid to lay out its children again on its next update.
            grid.repositionNow = true;
        }
    }
}
