/*
 * Shows rewarded video ads and reports each step to tracking under the "ads" event. Show and the
 * two action methods return an AsyncResult at once and run a coroutine that waits for the ad
 * service, tracks the start and then the completion or failure, and fills the result. Around each
 * ad, a loading indicator is opened and released, and music and sounds are muted, with their
 * earlier mute states restored afterwards. Only a successful ad in the action methods leads to an
 * item interaction.
 */
using log4net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Ads;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models;
using Calnorex.Commons.Services.Ads;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Facades.Ads
{
public class GameRewardingAdsFacade : RewardingAdsFacade
{
	/// <summary>
	/// Trigger for the loading indicator that is currently open; this class releases it by setting
	/// Flag to true, and null means no indicator is open.
	/// </summary>
	private FlagTrigger loadingTrigger = null;
	/// <summary>
	/// Mute states captured before an ad, so that AfterShowingAds unmutes only the channels that
	/// were audible beforehand.
	/// </summary>
	private bool wasMusicMuted = false;
	private bool wasSoundMuted = false;

	protected RewardingAdsService RewardingAdsService { get; set; }
	protected ItemFacade ItemFacade { get; set; }
	protected ICoroutineRunner CoroutineRunner { get; set; }
    protected TaskConfiguredManager TaskConfiguredManager { get; set; }
    protected PopupManager PopupManager { get; set; }
	protected SoundManager SoundManager { get; set; }
	protected ITrackingService TrackingService { get; set; }

	/// <summary>
	/// The item id is not used; availability depends only on the ad service.
	/// </summary>
	public bool IsRewardingAdsAvailable (int itemId)
	{
		return RewardingAdsService.IsAvailable();
	}

	/// <summary>
	/// Returns the same tag for every item.
	/// </summary>
	private string GetAdsTag(int itemId)
	{
		return "default";
	}
		
	protected virtual void BeforeShowingAds()
	{
		// A loading indicator that is still open from an earlier ad is released before the new one
		// replaces it.
		if (loadingTrigger != null)
		{
			loadingTrigger.Flag = true;
		}
		loadingTrigger = new FlagTrigger();
        // The ShowLoading task receives the popups panel as its root and the new trigger, which
        // AfterShowingAds later flags.
        TaskConfiguredManager.Execute("ShowLoading", new {root = PopupManager.PopupsPanel, trigger = loadingTrigger});

		// The states are read before muting; reading them afterwards would record both channels as
		// muted, and nothing would be restored.
		wasMusicMuted = SoundManager.MusicsMuted;
		wasSoundMuted = SoundManager.SoundsMuted;
		SoundManager.MuteMusics();
		SoundManager.MuteSounds();
	}

	protected virtual void AfterShowingAds()
	{
		if (loadingTrigger != null)
		{
			loadingTrigger.Flag = true;
			loadingTrigger = null;
		}

		if (!wasMusicMuted)
			SoundManager.UnmuteMusics();
		if (!wasSoundMuted)
			SoundManager.UnmuteSounds();
	}

	public override void OfferRewardingAds(int itemId)
	{
		// Only tracks that the offer button was shown, tagged with the item definition's name; no
		// ad is shown here.
		var itemName = ItemFacade.GetItem(itemId).Definition.Name;
		TrackingService.Track("ads", new Dictionary<string, object>{
			{"Action", "buttonShown"},
			{"ItemId", itemId},
			{"Tag", itemName}});
	}

	public AsyncResult<bool> Show(int itemId)
	{
		var result = new AsyncResult<bool>();
		CoroutineRunner.Execute(ShowingCoroutine(result, itemId));
		return result;
	}

	/// <summary>
	/// Uses the fixed default tag for tracking, whereas the UsingControl variant uses the item
	/// definition's name; both run the same coroutine.
	/// </summary>
	public override AsyncResult<InteractResult> DoRewardingAdsAction(int itemId)
	{
		var result = new AsyncResult<InteractResult>();
		var tag = GetAdsTag(itemId);
		CoroutineRunner.Execute(AcceleratingCoroutine(result, itemId, tag));
		return result;
	}

	public AsyncResult<InteractResult> DoRewardingAdsActionUsingControl(int itemId)
	{
		var result = new AsyncResult<InteractResult>();
		var tag = ItemFacade.GetItemDefinitionById(itemId).Name;
		CoroutineRunner.Execute(AcceleratingCoroutine(result, itemId, tag));
		return result;
	}

    private IEnumerator AcceleratingCoroutine(AsyncResult<InteractResult> result, int itemId, string tag)
    {
		BeforeShowingAds();
		TrackingService.Track("ads", new Dictionary<string, object>{
			{"Action", "start"},
			{"ItemId", itemId},
			{"Tag", tag}});
        // The service is called without the tag, which is used only for tracking here, unlike in
        // ShowingCoroutine.
        var showResult = RewardingAdsService.Show();
        // Polls once per frame until the ad service reports that it is done.
        while (!showResult.IsDone)
        {
            yield return null;
        }
        if (showResult.Success)
        {
            log.DebugFormat("AccelerateByAds show video success, now TryInteract itemId {0}, code {1}.", itemId, ItemFacade.GetItemCode(itemId));
			TrackingService.Track("ads", new Dictionary<string, object>{
			  {"Action", "completed"},
			  {"ItemId", itemId},
			  {"Tag", tag}});
            // The item interaction runs only after a successful ad, passing "limitedAction", and
            // its result fills the caller's AsyncResult.
            result.FillData(ItemFacade.TryInteract(itemId, "limitedAction"));
        }
        else
        {
            log.DebugFormat("AccelerateByAds show video failed,");
			TrackingService.Track("ads", new Dictionary<string, object>{
				{"Action", "failed"},
				{"ItemId", itemId},
				{"Tag", tag}});
            // A failed ad becomes an error on the result, carrying the service's code and message,
            // rather than the false value that ShowingCoroutine returns.
            result.SetError(showResult.ErrorCode, showResult.ErrorMessage);
        }
		// Runs on both branches, after the result has been filled.
		AfterShowingAds();
    }

	private IEnumerator ShowingCoroutine(AsyncResult<bool> result, int itemId)
    {
		log.DebugFormat("AccelerateByAds show video, control item id '{0}'.", itemId);
		BeforeShowingAds();
		var tag = ItemFacade.GetItem(itemId).Definition.Name;
		TrackingService.Track("ads", new Dictionary<string, object>{
			{"Action", "start"},
			{"ItemId", itemId},
			{"Tag", tag}});
        // Here the tag is passed to the ad service as well as to tracking.
        var showResult = RewardingAdsService.Show(tag);
        while (!showResult.IsDone)
        {
            yield return null;
        }
        if (showResult.Success)
        {
            log.Debug("AccelerateByAds show video success.");
			TrackingService.Track("ads", new Dictionary<string, object>{
				{"Action", "completed"},
				{"ItemId", itemId},
				{"Tag", tag}});
            // On success this returns true without any item interaction; it is left to the caller
            // to act on the outcome.
            result.FillData(true);
        }
        else
        {
            log.DebugFormat("AccelerateByAds show video failed,");
			TrackingService.Track("ads", new Dictionary<string, object>{
				{"Action", "failed"},
				{"ItemId", itemId},
				{"Tag", tag}});
            result.FillData(false);
        }
		AfterShowingAds();
    }
}
}
