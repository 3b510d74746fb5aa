/*
 * Shows a countdown badge for the current billing promotion and opens that promotion when pressed.
 * On each update it fetches a promotion when none is held or the held one has ended. A coroutine
 * then loads the promo products to decide whether it is a gems or an item promotion and to set the
 * badge icon. While time remains the timer text is refreshed every update, and the container is
 * visible only if Activate(true) has been called. CanActivate, Activate and IsReady expose this
 * state through ViewPrioritizable.
 */
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Facades.Billing;
using System;
using System.Collections.Generic;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Popups;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Facades.Tutorials;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Notifications;
using Calnorex.Game.Facades.Producers;
using Calnorex.Commons.Services.Notifications;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Utils.Threading;
public class PromoBadgeView : UpdateableActor, ViewPrioritizable
{
    private LocaleFiller localeFiller;
    private Calnorex.Commons.Locale.I18n i18n;
    private Dictionary<string, object> replaceObj;

    private Promotion promotion;
    /// <summary>
    /// Seconds until promotion.EndTime; the countdown stops once it is 0 or less.
    /// </summary>
    private float remainingTime;

    private BillingFacade BillingFacade;
    private SwitchService SwitchService;
    private GameItemFacade ItemFacade;
    private GamePopupManager PopupManager;
    private TutorialFacade TutorialFacade;

    private bool hasGemsPromo;
    private bool hasItemPromo;

    public GameObject container;
    public UISprite promoIcon;

    public bool UseItemInteract;

    /// <summary>
    /// Set only through Activate; while false the container stays hidden even during a promotion.
    /// </summary>
    private bool Activated;

    protected override void Init()
    {
        base.Init();

        BillingFacade = Context.Instance.GetObject<BillingFacade>();
        SwitchService = Context.Instance.GetObject<SwitchService>();
        ItemFacade = Context.Instance.GetObject<GameItemFacade>();
        PopupManager = Context.Instance.GetObject<GamePopupManager>();
        TutorialFacade = Context.Instance.GetObject<TutorialFacade>();
    }

    /// <summary>
    /// With a promotion, gets i18n, a new replacement dictionary and the LocaleFiller used by
    /// Updating, and computes the remaining seconds; an end 90 seconds away gives 90. Without a
    /// promotion, the previous remainingTime is kept.
    /// </summary>
    public void SetupView()
    {
        if (promotion != null)
        {
            i18n = Context.Instance.GetObject<I18n>("i18n");            
            replaceObj = new Dictionary<string, object>();
            remainingTime = (float)(promotion.EndTime - DateTimeHelper.Current()).TotalSeconds;
            localeFiller = base.GetComponent<LocaleFiller>();
        }
        container.SetActive(Activated && remainingTime > 0);
    }

    protected override void Updating()
    {
        base.Updating();

        // Refetches when nothing is held or the held promotion has ended. SetupPromoButton runs as
        // a coroutine, so the promo flags can still be false for the first frames after a new
        // promotion.
        if (promotion == null || promotion.EndTime < DateTimeHelper.Current())
        {
            promotion = BillingFacade.GetPromotion();
            if (promotion != null)
            {
                this.StartCoroutine(SetupPromoButton());
                SetupView();
            }
        }

        if (promotion != null)
        {
            // This test uses remainingTime from the previous computation. The promotion is
            // therefore dropped on the update after the countdown reaches zero, and the following
            // update fetches again.
            if (this.remainingTime > 0f)
            {
                remainingTime = (float)(promotion.EndTime - DateTimeHelper.Current()).TotalSeconds;
                // The remaining seconds are formatted by DateTimeHelper into the timer
                // placeholder.
                this.replaceObj["timer"] = DateTimeHelper.Format(this.remainingTime, this.i18n);
                localeFiller.Refresh(replaceObj);

                container.SetActive(Activated);
            }
            else
            {
                this.promotion = null;
                container.SetActive(false);
            }
        }
        else
        {
            container.SetActive(false);
        }
    }

    /// <summary>
    /// Both flags are reset first; with the showPromos switch off they stay false.
    /// </summary>
    private IEnumerator SetupPromoButton()
    {
        this.hasGemsPromo = false;
        this.hasItemPromo = false;

        if (SwitchService.IsEnabled("game.showPromos"))
        {
            AsyncResult<IList<IBillingProduct>> products = BillingFacade.GetPromoProducts();

            while (!products.IsDone)
            {
                yield return null;
            }

            // The promotion is queried again after the wait; without one, or with no products,
            // both flags stay false.
            if (products.Success && products.Data.Count > 0 && BillingFacade.GetPromotion() != null)
            {
                foreach (IBillingProduct product in products.Data)
                {
                    if (product.Type == "coins")
                    { 
                        hasGemsPromo = true; 
                    }
                    else if (product.Type == "prod")
                    {
                        // Every "prod" product overwrites hasItemPromo, so the last one decides;
                        // when its item resolves, the item's icon replaces the badge sprite.
                        Item itemPromo = ItemFacade.GetItemInteractTradeValueItem(product.Reward as ItemInteractTradeValue);
                        hasItemPromo = itemPromo != null;

                        if (hasItemPromo)
                        {
                            string iconName;
                            string atlasName;
                            ItemFacade.GetIconSprite(itemPromo.Code, out iconName, out atlasName);

                            promoIcon.ChangeSprite(atlasName, iconName);
                        }
                    }
                }
            }   
        }
    }

    /// <summary>
    /// Reloads the promo products and takes the last "prod" one. It then finds that item's
    /// controller and runs its ChainedAction interaction.
    /// </summary>
    private IEnumerator ShowItemPromoPopup()
    {
        IBillingProduct product = null;
        AsyncResult<IList<IBillingProduct>> products = BillingFacade.GetPromoProducts();

        while (!products.IsDone)
        {
            yield return null;
        }

        if (products.Success && products.Data.Count > 0)
        {
            foreach (IBillingProduct p in products.Data)
            {
                if (p.Type == "prod")
                {
                    product = p;
                }
            }
        }

        // Ends quietly when the load failed or there is no item product.
        if (product == null)
        {
            yield break;
        }

        ItemInteractTradeValue tradeValue = product.Reward as ItemInteractTradeValue;
        Item item = ItemFacade.GetItemInteractTradeValueItem(tradeValue);

        if (item != null )
        {
            ItemController<GameItemFacade> controller = Calnorex.Game.Items.ItemControllersMap.Instance.GetItemController(item.Id) as ItemController<GameItemFacade>;
            controller.InteractionStrategy.ChainedAction();
        }
    }

    public void OnPromoPressed()
    {
        if (!SwitchService.IsEnabled("game.showPromos"))
        {
            return;
        }
      
        // A gems promotion takes precedence over an item promotion; both require the showPromos
        // switch.
        if (hasGemsPromo)
        {
            Promotion promo = BillingFacade.GetPromotion();
            PromoPopup popup = PopupManager.Create<PromoPopup>("SpecialOfferPopup");
            popup.SetupData(promo);
            PopupManager.Show(popup);
        }
        else if (hasItemPromo)
        {
            StartCoroutine(ShowItemPromoPopup());
        }
    }

    protected override void Removing()
    {
        base.Removing();
    }

    /// <summary>
    /// Requires the initial tutorial to be complete; item promotions count only when
    /// UseItemInteract is set.
    /// </summary>
    public bool CanActivate()
    {        
        return TutorialFacade.InitialTutorialCompleted() && (hasGemsPromo || (UseItemInteract && hasItemPromo));
    }

    public void Activate(bool activate)
    {
        Activated = activate;
    }

    /// <summary>
    /// True once a promotion is held and the actor has initialised.
    /// </summary>
    public bool IsReady
    {
        get
        {
            return promotion != null && Initialized;
        }
    }
}
