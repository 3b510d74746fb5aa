/*
 * Lists currency packs as cards, shows the player's coin count, and passes the chosen pack to the
 * apply callbacks. Assigning a list to DataProvider sorts it by amount and builds one card per
 * pack, with icon sizes spread over the pack images and a bonus measured against the smallest
 * pack. Assigning null shows the loading indicator instead. A card's buy click goes through
 * HandleApply, which calls whichever callbacks are set and then closes.
 */
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Stats;

namespace Calnorex.Game.Popups {
  public class BuyStatsPopup : AbstractBuyCurrencyPopup {
    private SwitchService SwitchService;
    private System.Collections.Generic.List<IBillingProduct> dataProvider;
    public System.Action<IBillingProduct, AbstractPostponementCommandDelegate> OnApplyWithPostponement { private get; set; }
    public System.Action<IBillingProduct> OnApply { private get; set; }
    /// <summary>
    /// Passed along to OnApplyWithPostponement; it stays null unless SetPostponementDelegate runs.
    /// </summary>
    private AbstractPostponementCommandDelegate commandDelegate;

    public BuyStatsPopup()
      : base() {
      this.LayerType = PopupLayerType.UI_2D;
      this.BlockScreen = true;
      this.CloseButtonEnabled = true;
      this.CloseOnBackgroundClick = true;
      this.BlockScreenTask = "DarkScreenBlocker";
    }

    public System.Collections.Generic.IList<IBillingProduct> DataProvider {
      private get { return this.dataProvider; }
      set {
        // The cast requires a List, since SetupGrid sorts it in place.
        this.dataProvider = (System.Collections.Generic.List<IBillingProduct>)value;
        if (this.dataProvider != null) {
          this.SetupGrid();
          ChangeLoadingVisible(false);
        } else {
          ChangeLoadingVisible(true);
        }
      }
    }

    public void SetPostponementDelegate(AbstractPostponementCommandDelegate commandDelegate) {
      this.commandDelegate = commandDelegate;
    }

    public void HandleApply(IBillingProduct product) {
      if (OnApplyWithPostponement != null) {
        // When both callbacks are set both run, the postponement one first.
        OnApplyWithPostponement(product, commandDelegate);
      }
      if (OnApply != null) {
        OnApply(product);
      }
      this.Close();
    }

    protected override void Init() {
      base.Init();
    }

    protected override System.Collections.Generic.Dictionary<string, object> GetLocalizationParam() {
      System.Collections.Generic.Dictionary<string, object> localParams = new System.Collections.Generic.Dictionary<string, object> {
        { "popupId", this.LocalizationID },
        { "itemName", this.LocalizationID }
      };
      // The gems value shown is the user's coins stat.
      int value = Context.Instance.GetObject<GameUserStatsFacade>("userStatsFacade").GetValue(Calnorex.Commons.Models.Stats.StatUnit.Coins);
      localParams.Add("gems", value);
      return localParams;
    }

    private void SetupGrid() {
      this.SwitchService = Context.Instance.GetObject<SwitchService>("switchService");
      UIGrid gridContainer = UnityUtils.GetComponentByName<UIGrid>(this.gameObject, "GridContainer");
      this.dataProvider.Sort(Sort);
      int maxSize = 5;
      // Spreads icon sizes with integer steps: 3 packs give interval 2 and sizes 0, 2 and 4, while
      // 5 packs give interval 1 and sizes 0 to 4.
      int interval = maxSize / (this.dataProvider.Count - 1);
      int i = 0;
      // After the sort, the first product has the smallest amount and serves as the base for every
      // bonus.
      IBillingProduct firstProduct = DataProvider[0];
      int plusReward;
      foreach (IBillingProduct item in DataProvider) {
        plusReward = GetPlusReward(firstProduct, item);
        UnityEngine.Transform tr = GetCard(item, UnityEngine.Mathf.RoundToInt(i * interval), plusReward);
        UnityUtils.AttachToParent(tr, gridContainer.transform);
        i++;
      }
      gridContainer.repositionNow = true;
      gridContainer.sorting = UIGrid.Sorting.None;
    }

    /// <summary>
    /// The bonus is the amount beyond what the first pack would give at this price ratio. It is
    /// rounded up to a multiple of 10 when it is 100 or less and to a multiple of 100 above that,
    /// so 37 becomes 40 and 230 becomes 300. Zero or negative values are returned as they are.
    /// </summary>
    private int GetPlusReward(IBillingProduct firstProduct, IBillingProduct product) {
      float ratio = (float)(product.OriginalPriceInCents / firstProduct.OriginalPriceInCents);
      int baseReward = (int)(firstProduct.Amount * ratio);
      int plusReward = product.Amount - baseReward;
      if (plusReward > 0) {
        int remainder;
        if (plusReward <= 100) {
          remainder = plusReward % 10;
          if (remainder != 0) {
            plusReward = plusReward + (10 - remainder);
          }
        } else {
          remainder = plusReward % 100;
          if (remainder != 0) {
            plusReward = plusReward + (100 - remainder);
          }
        }
      }
      return plusReward;
    }

    private int Sort(IBillingProduct item1, IBillingProduct item2) {
      if (item1.Amount > item2.Amount) {
        return 1;
      }
      else if (item1.Amount == item2.Amount) {
        return 0;
      }
      return -1;
    }

    private UnityEngine.Transform GetCard(IBillingProduct data, int size, int plusReward) {
      string prefabName;
      // The promo card prefab is used only when the game.showPromos switch is on and the product
      // is a promo.
      if (SwitchService.IsEnabled("game.showPromos") && data.IsPromo) {
        prefabName = "GetMoreDiamondsPromoCard";
      } else {
        prefabName = "GetMoreDiamondsCard";
      }
      UnityEngine.GameObject prefab = AssetsManager.LoadPrefab<UnityEngine.GameObject>("Popups/" + prefabName);
      UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(prefab);
      BuyStatsCard card = obj.GetComponent<BuyStatsCard>();
      IBillingProduct actProduct = data;
      // The icon name is also written back onto the product itself.
      card.IconName = actProduct.IconName = GetIconName(data, size);
      card.Size = size;
      // Setting Data triggers a Refresh before PlusReward is set, which is why Refresh is called
      // again below.
      card.Data = data;
      card.OnApply = HandleApply;
      card.PlusReward = plusReward;
      card.Refresh();
      return obj.transform;
    }

    private string GetIconName(IBillingProduct data, int size) {
      // Size is shifted to a 1-based suffix, so size 2 of a coins pack gives gemPack03; other
      // types use the divine gem pack images.
      string packBase = (data.Type == "coins") ? "gemPack0" : "divineGemPack0";
      size++;
      return packBase + size.ToString();
    }

    private void ChangeLoadingVisible(bool state) {
      UnityEngine.GameObject loading = UnityUtils.GetGameObjectByName(gameObject, "Loading");
      loading.SetActive(state);
    }
  }
}
