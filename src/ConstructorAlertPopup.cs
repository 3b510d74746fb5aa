/*
 * Offers to buy the item with the fixed ItemCode, showing its first listed cost on the ok button.
 * Buying goes through the command facade with a postponement delegate and calls OnBuy on success.
 * Closing any other way calls OnCancel with the same delegate. The popup also closes on camera
 * input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Results;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Settings.Views;

public class ConstructorAlertPopup : GamePopup
{
	protected CameraInput cameraInput;
	private UITexture charTexture;
	private List<ItemCostResult> costs;
	/// <summary>
	/// Default used until SetPostponementDelegate supplies one, so the callbacks receive a delegate
	/// even when none was set.
	/// </summary>
	private AbstractPostponementCommandDelegate commandDelegate = new DummyPostponementCommandDelegate();

	public ConstructorAlertPopup()
		: base()
	{
        BlockScreen = true;
		CloseButtonEnabled = false;
		CloseOnBackgroundClick = false;
	}

	private static int ItemCode = 5104;

	private GameItemFacade ItemFacade { get; set; }
	public Action<AbstractPostponementCommandDelegate> OnCancel { private get; set; }
	public Action<AbstractPostponementCommandDelegate> OnBuy { private get; set; }
	/// <summary>
	/// Read in Init, so it must be set before the popup initializes.
	/// </summary>
	public string AlertType { get; set; }

	protected override bool CloseOnCameraInput { get { return true; } }

    protected override void Init()
    {
		base.Init();

		cameraInput = Context.Instance.GetObject<CameraInput>("cameraInput");
		ItemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        // Costs come from the "default" buy option. Init and InitTexts read only costs[0], so at
        // least one cost is expected.
        costs = ItemFacade.GetBuyItemCosts(ConstructorAlertPopup.ItemCode, "default");

		InitTexts();

		UISprite uiSprite = UnityUtils.GetComponentByName<UISprite>(gameObject, "btnOk/costIcon");

		var spriteName = costs[0].IconName;

		uiSprite.spriteName = spriteName;


		GameObject unitHolder = UnityUtils.GetGameObjectByName(gameObject, "unitHolder");
		// Applies the " Ambient" shader variant to everything under unitHolder.
		UnityUtils.ChangeShaderVersionRecursively(unitHolder, " Ambient");
	}

    private void InitTexts()
    {
		SetReplaceValue("CostQuantity", costs[0].Quantity);
		SetReplaceValue("AlertType", AlertType);

		RefreshLocalization();
    }

	public void SetPostponementDelegate(AbstractPostponementCommandDelegate commandDelegate)
	{
		this.commandDelegate = commandDelegate;
	}

	public void OkPressed()
	{
		this.OnConfirmBuy(ItemCode);
	}

	private void OnConfirmBuy(int itemCode) 
	{
		var commandFacade = Context.Instance.GetObject<GameCommandFacade>("commandFacade");
		// Buys one unit; OnBuy runs only when the facade reports success and a handler is set.
		var result = commandFacade.TryBuyAndStockItem(itemCode, 1, commandDelegate);

		if (result.Success && OnBuy != null)
		{
			OnBuy(commandDelegate);
		}

        // Calls base.Close directly to skip this class's Close override, so OnCancel does not fire
        // after a purchase attempt, whether it succeeded or failed.
        base.Close();
	}

	/// <summary>
	/// Any close other than through OnConfirmBuy is treated as a cancel.
	/// </summary>
	public override void Close()
	{
		if (OnCancel != null)
		{
			OnCancel(commandDelegate);
		}

		base.Close();
	}

	protected override void HandleOnBackgroundClick()
	{
		base.HandleOnBackgroundClick();
		if (OnCancel != null)
		{
			OnCancel(commandDelegate);
		}
	}
}
