/*
 * Shows a timed promotion offering its highest-priced coins product. SetupData must run before
 * Init. It stores the promotion, computes the seconds left, looks up i18n and creates the
 * replacement values that RefreshTexts and Updating share. Init shows a loading state and starts
 * SetupProduct, which waits for the promo products and picks the best one. On success SetupProduct
 * reveals the content and buy button; on failure it sets SetupError. Updating counts the timer
 * down every frame and closes the popup at zero. OnBuy starts a purchase and closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Billing;
using UnityEngine;

public class PromoPopup : GamePopup
{
    private Promotion promotion;
    private IBillingProduct bestProduct;
    private float remainingTime;
    private Dictionary<string, object> replaceObj;
    private I18n i18n;
    private GameBillingFacade BillingFacade;
    private LocaleFiller localeFiller;
    private GameObject loadingGO;
    private GameObject btnBuyGO;
    private bool SetupError;
    /// <summary>
    /// Set in AfterShow, so SetupProduct knows whether a failure must close the popup directly.
    /// </summary>
    private bool shown;

    public PromoPopup()
    {
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
        CloseButtonEnabled = false;
    }

    protected override void Init()
    {
        base.Init();

        if (promotion == null)
        {
            // With no promotion, Init skips loading and marks an error, and AfterShow then closes
            // the popup.
            SetupError = true;
            return;
        }

        loadingGO = UnityUtils.GetGameObjectByName(this.gameObject, "loading");
        btnBuyGO = UnityUtils.GetGameObjectByName(this.gameObject, "btnOk");
        // Loading stays on and the buy button stays off until a product is found.
        loadingGO.SetActive(true);
        btnBuyGO.SetActive(false);
        StartCoroutine(SetupProduct());
    }    

    private void RefreshTexts()
    {
        replaceObj["PromoName"] = promotion.Name;
        if(bestProduct != null)
        {
            // The prices are doubles, so the division keeps its fraction: 299 of an original 598
            // gives 50.
            int discount = (int)((1 - (bestProduct.PriceInCents / bestProduct.OriginalPriceInCents))*100);
            replaceObj["Discount"] = discount;
            // OriginalProduct is used when present, otherwise the product's own price.
            replaceObj["OriginalPrice"] = (bestProduct.OriginalProduct ?? bestProduct).FormattedPrice;
            replaceObj["Price"] = (bestProduct).FormattedPrice;
            replaceObj["Quantity"] = bestProduct.Amount;
        }
        else
        {
            // Until a product is chosen, the price fields are blank so their placeholders show
            // nothing.
            replaceObj["Discount"] = string.Empty;
            replaceObj["OriginalPrice"] = string.Empty;
            replaceObj["Price"] = string.Empty;
            replaceObj["Quantity"] = string.Empty;
        }

        // This filler is also what Updating refreshes, so RefreshTexts must have run, as it does
        // in SetupData, before the first Updating.
        localeFiller = this.GetComponent<LocaleFiller>();
        localeFiller.Refresh(replaceObj);
    }

    public void SetupData(Promotion promotion)
    {
        this.promotion = promotion;
        // A promotion that has already ended gives a negative value, and the first Updating then
        // closes the popup.
        this.remainingTime = (float)(promotion.EndTime - DateTimeHelper.Current()).TotalSeconds;
        i18n = Context.Instance.GetObject<I18n>("i18n");

        replaceObj = new Dictionary<string, object>();       

        RefreshTexts();
    }

    public IEnumerator SetupProduct()
    {
        BillingFacade = Context.Instance.GetObject<GameBillingFacade>("billingFacade");
        var container = UnityUtils.GetGameObjectByName(this.gameObject, "Container");
        // The content stays hidden until a product is chosen.
        container.SetActive(false);
        AsyncResult<IList<IBillingProduct>> products = BillingFacade.GetPromoProducts();
        // The coroutine polls once a frame until the async request completes.
        while(!products.IsDone)
        {
            yield return null;
        }       
        
        if(products.Success)
        {
            Debug.LogFormat("{0} promo products", products.Data.Count);
            var promoProducts = products.Data;
            if(promoProducts != null && promoProducts.Count > 0)
            {                
                foreach(var product in promoProducts)
                {
                    if(product.Type == "coins"){
                        // Only "coins" products count, and a strictly higher PriceInCents replaces
                        // the current pick. For example, between 499 and 999 the 999 product wins,
                        // and a tie keeps the first one seen.
                        if(bestProduct == null || bestProduct.PriceInCents < product.PriceInCents){
                            this.bestProduct = product;
                        }
                    }
                }

                if(bestProduct != null)
                {
                    container.SetActive(true);
			        loadingGO.SetActive(false);
                    btnBuyGO.SetActive(true);
                    RefreshTexts();
                }
                else
                {
                    // The error flag set here is checked in AfterShow; a failure after showing
                    // closes the popup here.
                    SetupError = true;
                    if (shown) Close();
                    yield break;
                }
            }
            else
            {                        
                SetupError = true;
                if (shown) Close();
                yield break;     
            }                              
        }
        else
        {
            SetupError = true;
            if (shown) Close();
            yield break;
        }  

    }

    protected override void AfterShow()
    {
        base.AfterShow();
        // shown is set before the error check, so a failure reported after this point closes the
        // popup from SetupProduct.
        shown = true;
        if(SetupError)
        {
            Close();
        }
    }

    protected override void Updating()
    {
        base.Updating();
        if(promotion != null)
        {
            if(this.remainingTime > 0)
            {
                replaceObj["timer"] = DateTimeHelper.Format(this.remainingTime, i18n);
                localeFiller.Refresh(replaceObj);
                // The timer drops by each frame's time. At zero or below, promotion is nulled so
                // that Close runs once and the countdown stops.
                this.remainingTime -= UnityEngine.Time.deltaTime;
            }
            else
            {
                promotion = null;
                Close();
            }
        }
    }
   
    public void OnBuy()
    {
        if(this.bestProduct != null)
        {
            // The purchase result is not awaited. The popup closes right away whether or not a
            // product was available.
            BillingFacade.BuyProduct(bestProduct);
        }
        Close();
    }
}
