/*
 * Builds one card view per equipment entry, one per frame, as a loading task, then moves the
 * finished cards into the target container. Cards are first created under the popup manager's
 * hidden panel, so nothing shows until the final loop reparents them. The popup manager and
 * tutorial interaction controller are taken from the shared Context when the task is constructed.
 */
using System;
using System.Collections;

using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Game.Facades.Items;

using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Game.Loading
{
    public class GameCreateShogunEquipmentCardsTask : BaseLoadingTask
    {
        private CardLayout cardsLayout;
        private UnityEngine.Transform container;
        private List<ShogunEquipmentCard> equipments;

        private Action<ICard> onApplyCard;
        private Action<ShogunEquipmentCard> onPreviewCard;

        private PopupManager popupManager;
        private TutorialUIInteractionController interactionController;

        public GameCreateShogunEquipmentCardsTask(CardLayout cardsLayout, 
            UnityEngine.Transform container, 
            List<ShogunEquipmentCard> equipments, 
            Action<ICard> onApplyCard,
            Action<ShogunEquipmentCard> onPreviewCard)
            : base(1)
        {
            this.cardsLayout = cardsLayout;
            this.container = container;
            this.equipments = equipments;

            this.onApplyCard = onApplyCard;
            this.onPreviewCard = onPreviewCard;
            this.popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
            this.interactionController = Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");
        }

        public override IEnumerator Update()
        {
            foreach (ShogunEquipmentCard equipment in equipments)
            {
                CardView cardView = this.cardsLayout.CreateCard<CardView>(equipment.ViewPrefab, this.popupManager.NotVisiblePanel);
                cardView.Card = equipment;
                UIInteractionFilter interactionFilter = cardView.gameObject.GetComponent<UIInteractionFilter>();
                // Registers the card's tutorial filter under an id made unique per item: an
                // interactionId of "equip" with Id "katana" becomes "equipkatana". A filter the
                // controller already holds is left unchanged.
                if (interactionFilter != null && !interactionController.ContainsFilter(interactionFilter))
                {
                    interactionFilter.interactionId += equipment.Id;
                    interactionController.AddFilter(interactionFilter.interactionId,interactionFilter);    
                }
                cardView.Refresh();
                // The cast on the next line requires every equipment prefab to carry a
                // ShogunEquipmentCardView; any other CardView type throws InvalidCastException.
                cardView.OnApply = this.onApplyCard;
                ((ShogunEquipmentCardView)cardView).OnPreview = this.onPreviewCard;
                // Yielding after each card spreads the creation over frames, one card per frame.
                yield return null;
            }
            foreach (CardView cardView in this.cardsLayout.Cards)
            {
                // Moves the parent of each card transform under the container, for every card the
                // layout holds.
                UnityUtils.AttachToParent(cardView.transform.parent, this.container);
            }
        }
    }
}
