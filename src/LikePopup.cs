/*
 * Popup that offers a reward for a "like" action. Setup takes the first rack item with ItemCode,
 * looks up its "like" rewards and shows the first one's icon and quantity. Pressing like runs the
 * parental gate through the coroutine runner first. Only a successful, true result interacts with
 * the item, bumps the liked counter, closes the popup and, once the backend is idle, opens the fan
 * page through native access.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Native;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Backend;
using Calnorex.Commons.Services.Racks;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Notifications;
using Calnorex.Game.Facades.Parental;

public class LikePopup : GamePopup {
	
	/// <summary>
	/// Counter ids passed to CounterFacade.IncrementCounter. "Liked" is bumped on a confirmed like;
	/// "shown" is bumped in AfterClose on every close.
	/// </summary>
	private const int FACEBOOK_LIKE_LIKED_COUNTER 	= 34;

	private const int FACEBOOK_LIKE_SHOWN_COUNTER 	= 35;

	public UISprite RewardSprite;
	
	private Item LikeItem;
	
	public LikePopup(){
		LayerType 				= PopupLayerType.UI_2D;
		BlockScreen 			= true;
		CloseButtonEnabled		= false;
	}
	
	[Inject("gameItemFacade")]
	private GameItemFacade ItemFacade { get; set; }

	[Inject("counterFacade")]
	private CounterFacade CounterFacade { get; set; }
	
	[Inject("rackService")]
	private IRackService RackService { get; set; }
	
	
	[Inject("backendService")]
	private IBackendService BackendService { get; set; }
	
	[Inject("coroutineRunner")]
	private ICoroutineRunner CoroutineRunner { get; set; }

	
	[Inject("parentalControlFacade")]
	private ParentalControlFacade ParentalControlFacade { get; set; }
	
	
	[Inject("nativeAccess")]
	private INativeAccess NativeAccess { get; set; }

	
	/// <summary>
	/// Must be set before Setup, which looks up rack items by this code.
	/// </summary>
	public int ItemCode { get; set; }
		
	public override IEnumerator Setup() {
		LikeItem = GetItem();
		
		SetupReward();
		RefreshLocalization();
		yield return null;
	}
	
	private Item GetItem() {		
		IList<Item> items = RackService.GetItemsByCode(ItemCode);
		// Expects at least one rack item matching ItemCode and uses the first.
		return items[0];		
	}
	
	private void SetupReward() {
		// Only the first reward is shown, even when the "like" action has several.
		ItemInfo reward = GetActionReward()[0];
		NGUIUtils.ChangeSprite(RewardSprite, reward.atlasName, reward.iconName);		
		SetReplaceValue("quantity", reward.quantity);
	}

	private List<ItemInfo> GetActionReward() {
		return ItemFacade.GetItemRewards(LikeItem.Id, "like");
	}
	
	private void ItemInteract(){
		ItemFacade.TryInteract(LikeItem.Id, "like");
		CounterFacade.IncrementCounter(FACEBOOK_LIKE_LIKED_COUNTER);
	}
	
	protected override void AfterClose() {
		CounterFacade.IncrementCounter(FACEBOOK_LIKE_SHOWN_COUNTER);
		base.AfterClose();
	}
		
	public void OnLikePressed() {
		CoroutineRunner.ExecuteAsync<bool>(ParentalControlFacade.ShowParentalGate(), OnLikePressedParentalCompleted);
	}
	
	private void OnLikePressedParentalCompleted(AsyncResult<bool> result){
		// A failed gate run or a false answer does nothing and leaves the popup open.
		if(result.Success && result.Data) {
			ItemInteract();
			Close();
			// The URL opens after the popup has closed, deferred until the backend reports idle.
			BackendService.ExecuteWhenIdle(delegate {
				NativeAccess.OpenUrl(ProfileSettings.FacebookAppUrl, ProfileSettings.FacebookFanPageUrl);	
			});
		}
	}
	
}
