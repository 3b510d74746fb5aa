using System;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Users;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.Activities;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class StartSessionCommand : DeferredCommand
    {
        private IActivityService ActivityService { get; set; }
        private IUserService UserService { get; set; }
        private TimeSpan initialUtcOffset;
        private TimeSpan currentUtcOffset;

        /// <summary>
        /// The session's rewards, if any, come in the result. The offsets at account creation and
        /// now go to the server, as for the daily bonus.
        /// </summary>
        public override OperationResult Execute()
        {
            var user = UserService.GetUser();
            this.initialUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(user.CreatedOn.ToLocalTime());
            this.currentUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

            var context = new BasicOperationContext();
            ActivityService.StartSession(context);
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new StartSessionMessage(initialUtcOffset, currentUtcOffset);
        }
    }
}
