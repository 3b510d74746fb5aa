/*
 * Shop screen with a grid of packs and a grid of the chosen pack's rewards. Init resolves the shop
 * and map facades and starts a coroutine that adds one pack view per frame, pressing the initial
 * pack as it is created. Each selection clears and refills the reward grid, the cost and lock
 * texts, and the locked or unlocked panels. Buying sends the current pack code to the shop facade
 * and closes the popup when it reports success.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Facades.Shops;
using Calnorex.Game.Models.Shops;
using Calnorex.Commons.Native;
using Calnorex.Commons.Profiles;

public class ShopPopup : GamePopup
{
    #region Links!
    #region GameObjects
    public UIGrid packsGrid;
	public UIGrid itemsGrid;
	public GameObject packPrefab;
	public GameObject itemPrefab;
    #endregion GameObjects
    #region Services
    [Inject]
	private ShopFacade shopFacade;
	[Inject]
	private MapFacade mapFacade;
    #endregion Services
    #region Component references
	public GameObject unlocked;
	public GameObject locked;
	public UISprite costIcon;

	#endregion  Links!

    #endregion  Links! 
    #region Variables
    private ShopPack currentPack;
    /// <summary>
    /// Code of the pack to select first; when null, the first pack is selected.
    /// </summary>
    public int? InitialPack;
    #endregion


    public ShopPopup()
    {
        CloseButtonEnabled = true;
        BlockScreen = true;
        CloseOnBackgroundClick = false;
    }

    protected override void Init()
    {
        base.Init();
        shopFacade = Context.Instance.GetObject<ShopFacade>("shopFacade");
        mapFacade = Context.Instance.GetObject<MapFacade>("mapFacade");
        StartCoroutine(FillPacks());
    }

    protected IEnumerator FillPacks()
    {
        var packs = shopFacade.GetPacks();
        var index = 0;
        foreach (var pack in packs)
        {
            var _pack = pack;
            // With InitialPack set, only the pack with that code is pressed, so an unmatched code
            // selects nothing and leaves currentPack null; without it, index 0 is pressed, e.g.
            // packs A and B select A.
            var selected = InitialPack.HasValue
                ? (InitialPack.Value == pack.Code && InitialPack.HasValue)
                : (index == 0);
            var packGO = CreatePackView(_pack, selected);
            packGO.transform.AttachToParent(packsGrid.transform);
            // One pack is added per frame, and the grid is then flagged to lay itself out again.
            yield return null;
            packsGrid.repositionNow = true;
            ++index;
        }
    }

    protected GameObject CreatePackView(ShopPack pack, bool selected)
	{
		var packGO = (GameObject)UnityEngine.Object.Instantiate(packPrefab);
		var ctrl = packGO.GetComponent<ShopPackController>();
		ctrl.Init(pack);
		// The listener is set before OnPackPressed so the initial selection fills the reward grid.
		ctrl.OnPackSelected = OnPackSelected;
		if(selected) ctrl.OnPackPressed();
		return packGO;
	}

    protected GameObject CreateItemView(ItemInfo itemInfo)
    {
        var itemGO = (GameObject)UnityEngine.Object.Instantiate(itemPrefab);
        var ctrl = itemGO.GetComponent<ShopItemController>();
        ctrl.Init(itemInfo);
        return itemGO;
    }

    protected void FillPackItems(ShopPack pack)
    {
        locked.SetActive(pack.Locked);
        unlocked.SetActive(!pack.Locked);
        UnityUtils.DestroyChildren(itemsGrid.transform);
        // Cost and lock replace values are set before RefreshLocalization so the labels show this
        // pack's values.
        RefreshCostInfo(pack);
        RefreshLockCondition(pack);
        RefreshLocalization();
        foreach (var itemInfo in pack.Rewards)
        {
            var itemGO = CreateItemView(itemInfo);
            itemGO.transform.AttachToParent(itemsGrid.transform);
            itemsGrid.repositionNow = true;
        }
    }

    private void RefreshCostInfo(ShopPack pack)
    {
        SetReplaceValue("cost", pack.Cost.quantity);
        if (costIcon != null)
        {
            NGUIUtils.ChangeSprite(costIcon, pack.Cost.atlasName, pack.Cost.iconName);
        }
    }

    private void RefreshLockCondition(ShopPack pack)
    {
        // When both conditions are set, the territories check runs last and its "lockedType" wins.
        if (pack.RequiredHeroLevel != null)
        {
            SetReplaceValue("lockedType", "RequiredHeroLevel");
            SetReplaceValue("HeroLevel", pack.RequiredHeroLevel.Value);
        }
        if (pack.RequiredTerritories != null)
        {
            SetReplaceValue("lockedType", "RequiredTerritories");
            // Shows the player's current territory count next to the required total.
            SetReplaceValue("Current", mapFacade.GetOwnedTerritoriesCount());
            SetReplaceValue("Total", pack.RequiredTerritories.Value);
        }
    }

    protected void OnPackSelected(ShopPack pack)
    {
        currentPack = pack;
        FillPackItems(pack);
    }

    bool waitingForBuy;

    public void OnBuyPressed()
    {
        // waitingForBuy blocks repeated presses until OnBuyPack answers; nothing happens before a
        // pack is selected.
        if (waitingForBuy)
            return;
        if (currentPack == null)
            return;
        waitingForBuy = true;
        shopFacade.TryBuyPack(currentPack.Code, OnBuyPack); 
    }

    public void OnBuyPack(bool success)
    {
        // Cleared on any answer so the player can try again after a failure.
        waitingForBuy = false;
        if (success)
        {
            Close();
        }
    }
}
