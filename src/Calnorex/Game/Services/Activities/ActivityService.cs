using System;
using System.Collections.Generic;
using log4net;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils;
using Calnorex.Game.Models.Activities;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Services.DailyBonuses;

namespace Calnorex.Game.Services.Activities
{
    /// <summary>
    /// What a play session does when it starts or resumes: the daily bonus grid moves on to the
    /// day the player plays, which activates that day's bonus; a session resumed after a while
    /// away (ActivityFacade: more than a minute) uses up the come-back item in stock, if any, for
    /// its reward.
    /// </summary>
    public class ActivityService : IActivityService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityService));

        /// <summary>
        /// How long the player must be away for a resume to count (ActivityFacade's).
        /// </summary>
        private static readonly TimeSpan AwayTime = TimeSpan.FromSeconds(60);

        private IDailyBonusService DailyBonusService { get; set; }

        private IStockService StockService { get; set; }

        public void StartSession(IOperationContext context)
        {
            log.Debug("Session started");
            DailyBonusService.Refresh();
        }

        /// <summary>
        /// A session resumed on another day activates that day too. The come-back item's reward
        /// goes in the context's rewards.
        /// </summary>
        public void ResumeSession(IOperationContext context)
        {
            DailyBonusService.Refresh();
            if (StockService.GetQuantity(ItemCodes.ComeBackItem) > 0)
            {
                StockService.ConsumeItems(ItemCodes.ComeBackItem, 1, context);
            }
        }

        /// <summary>
        /// The come-back item in stock, if any: its reward for a return after a while away from
        /// now.
        /// </summary>
        public IEnumerable<ComeBackImpulse> GetComeBackImpulses()
        {
            List<ComeBackImpulse> impulses = new List<ComeBackImpulse>();
            if (StockService.GetQuantity(ItemCodes.ComeBackItem) > 0)
            {
                IConsumable consumable = SettingsModel.Instance.GetSettings<ItemSettings>().GetItemDefinition(ItemCodes.ComeBackItem).GetCapability<IConsumable>();
                impulses.Add(new ComeBackImpulse(DateTimeHelper.Current().Add(AwayTime), consumable.Reward));
            }
            return impulses;
        }
    }
}
