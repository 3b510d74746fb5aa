using System.Collections.Generic;
using log4net;
using Calnorex.Commons.Contexts;
using Calnorex.Game.Models.Activities;
using Calnorex.Game.Services.DailyBonuses;

namespace Calnorex.Game.Services.Activities
{
    /// <summary>
    /// What a play session does when it starts or resumes: the daily bonus grid moves on to the
    /// day the player plays, which activates that day's bonus.
    /// </summary>
    public class ActivityService : IActivityService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ActivityService));

        private IDailyBonusService DailyBonusService { get; set; }

        public void StartSession(IOperationContext context)
        {
            log.Debug("Session started");
            DailyBonusService.Refresh();
        }

        /// <summary>
        /// A session resumed on another day activates that day too.
        /// </summary>
        public void ResumeSession(IOperationContext context)
        {
            DailyBonusService.Refresh();
        }

        /// <summary>
        /// No come-back rewards are defined in the game's settings: none.
        /// </summary>
        public IEnumerable<ComeBackImpulse> GetComeBackImpulses()
        {
            return new List<ComeBackImpulse>();
        }
    }
}
