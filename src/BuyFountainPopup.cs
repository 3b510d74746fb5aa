/*
 * Offers the gem fountain either for purchase or as a trial. A loading indicator stays up until a
 * billing product is supplied or the trial flag is set. SetData clears the product, sets the trial
 * flag and fills the text values. SetProduct fills the prices and the promo countdown. The
 * coroutine started in Init then swaps the indicator for the buy button. Updating counts the promo
 * timer down and closes the popup when it runs out, and OnPress runs OnApply before closing.
 */
using System.Collections;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;

public class BuyFountainPopup : FortressPopup {
  public System.Action OnApply;

  public IBillingProduct Product { get; private set; }

  private UnityEngine.GameObject loadingGO;
  private UnityEngine.GameObject btnBuyGO;

  private bool IsTrial;
  private bool HasPromo;
  private float remainingTime;

  public BuyFountainPopup() {
    LayerType = Calnorex.Commons.Popups.PopupLayerType.UI_2D;
    BlockScreen = true;
    CloseOnBackgroundClick = false;
    CloseButtonEnabled = false;
  }

  protected override void Init() {
    base.Init();
    SetReplaceValue("itemName", "ShrineOfGems");
    RefreshLocalization();
    loadingGO = UnityUtils.GetGameObjectByName(gameObject, "container/loading");
    btnBuyGO = UnityUtils.GetGameObjectByName(gameObject, "container/btnBuy");
    UnityEngine.GameObject fountainHolderGO = UnityUtils.GetGameObjectByName(gameObject, "container/fountainHolder");
    UnityUtils.ChangeShaderVersionRecursively(fountainHolderGO, " Ambient");
    loadingGO.SetActive(true);
    btnBuyGO.SetActive(false);
    StartCoroutine(SetupProduct());
  }

  protected override void Updating() {
    base.Updating();
    if (HasPromo) {
      if (remainingTime > 0) {
        SetReplaceValue("timer", DateTimeHelper.Format(remainingTime, I18n));
        RefreshLocalization();
        remainingTime -= UnityEngine.Time.deltaTime;
      } else {
        HasPromo = false;
        Close();
      }
    }
  }

  public IEnumerator SetupProduct() {
    // Polls once per frame and ends only when SetProduct has given a product or SetData has marked
    // this as a trial.
    while (Product == null && !IsTrial) {
      yield return null;
    }
    UnityUtils.GetGameObjectByName(gameObject, "container/promo").SetActive(HasPromo && !IsTrial);
    loadingGO.SetActive(false);
    btnBuyGO.SetActive(true);
  }

  public void SetData(ItemInfo rewardInfo, bool isTrial) {
    this.Product = null;
    this.IsTrial = isTrial;
    UnityUtils.GetGameObjectByName(gameObject, "container/offer").SetActive(IsTrial);
    if (rewardInfo != null) {
      SetReplaceValue("Price", string.Empty);
      SetReplaceValue("Gems", rewardInfo.quantity);
      SetReplaceValue("Duration", 3);
      SetReplaceValue("action", (!isTrial) ? "Buy" : "TryNow");
    }
  }

  public void SetProduct(IBillingProduct product, Promotion promotion) {
    this.Product = product;
    // A promo counts only when the product is flagged as one and is actually cheaper than its
    // original price.
    HasPromo = product.IsPromo && product.OriginalPriceInCents > product.PriceInCents;
    if (HasPromo && promotion != null) {
      // This is the number of seconds left until the promotion ends. Without a promotion the field
      // keeps its prior value, which is 0 on a new popup, so the next Updating closes it.
      this.remainingTime = (float)(promotion.EndTime - DateTimeHelper.Current()).TotalSeconds;
    }
    int discount = (int)((1 - (product.PriceInCents / product.OriginalPriceInCents)) * 100);
    SetReplaceValue("Discount", discount);
    SetReplaceValue("Price", product.FormattedPrice);
    SetReplaceValue("OriginalPrice", (product.OriginalProduct ?? product).FormattedPrice);
  }

  public void OnPress() {
    if (OnApply != null) {
      OnApply();
    }
    Close();
  }
}
