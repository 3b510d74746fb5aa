/*
 * Starts and resumes play sessions through the command service, and shows a queued popup for the
 * first reward that a session call returns. A pause handler records when the app was paused, and
 * ResumeSession compares against that time to ignore short pauses. Come-back impulses are passed
 * straight through from the activity service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using log4net;
using UnityEngine;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils;
using Calnorex.Game.Models.Activities;
using Calnorex.Game.Services.Activities;
using Calnorex.Game.Services.Commands;
using Calnorex.Commons.Facades;

namespace Calnorex.Game.Facades.Activities
{
    public class ActivityFacade : BaseFacade
    {
        protected IActivityService ActivityService { get; set; }
        protected IGameCommandService CommandService { get; set; }
        protected ItemFacade ItemFacade { get; set; }
        protected PopupManager PopupManager { get; set; }

        /// <summary>
        /// Set by OnApplicationPaused. It stays at DateTime.MinValue until the first pause, so a
        /// resume before any pause is never skipped.
        /// </summary>
        private DateTime pauseTime = DateTime.MinValue;
        private static readonly TimeSpan MinResumeTime = TimeSpan.FromSeconds(60);

        public void StartSession()
        {
            var result = CommandService.StartSession();
            HandleResult(result);
        }

        public void ResumeSession()
        {
            // Resumes only after more than 60 seconds since the last pause, so short pauses grant
            // nothing; the time is the game's clock, which keeps up with the engine's.
            if (DateTimeHelper.Current() > pauseTime.Add(MinResumeTime))
            {
                var result = CommandService.ResumeSession();
                HandleResult(result);
            }
        }

        protected void HandleResult(OperationResult result)
        {
            // A popup is shown only for a successful result that has rewards, and only for the
            // first reward. A reward that the item facade cannot map to item info is skipped
            // without a popup.
            if (result.Success && result.Rewards != null)
            {
                var reward = result.Rewards.FirstOrDefault();
                if (reward != null)
                {
                    var itemInfo = ItemFacade.GetItemInfoFromTradeValue(reward);
                    if (itemInfo != null)
                    {
                        var popup = PopupManager.Create<BuyProductStatusPopup>("CollectProductStatusPopup");
                        popup.Reward = itemInfo;
                        PopupManager.Show(popup, PopupShowOption.Queued);
                    }
                }
            }
        }

        public void OnApplicationPaused(object sender, EventArgs args)
        {
            pauseTime = DateTimeHelper.Current();
        }

        public IEnumerable<ComeBackImpulse> GetComeBackImpulses()
        {
            // Returns the service's sequence directly, with no filtering.
            return ActivityService.GetComeBackImpulses();
        }
    }
}
