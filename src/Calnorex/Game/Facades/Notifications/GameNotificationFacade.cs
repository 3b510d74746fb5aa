using System;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades.Notifications;
using Calnorex.Game.Facades.Activities;

namespace Calnorex.Game.Facades.Notifications
{
    public class GameNotificationFacade : NotificationFacade
    {
        [Inject]
        protected ActivityFacade ActivityFacade { get; set; }
         
        /// <summary>        
        /// Resumes the activity session every time the app is resumed.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="args">Args</param>
        public void OnGameApplicationResumed(object sender, EventArgs args)
        {
            this.ActivityFacade.ResumeSession();
            this.OnApplicationResumed(sender, args);
        }
    }
}
