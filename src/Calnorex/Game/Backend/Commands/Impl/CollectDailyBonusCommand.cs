/*
 * Deferred command that collects a day's bonus. It also records two UTC offsets of the local time
 * zone for its message: the one at the user's creation time and the current one.
 */
using System;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Users;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.DailyBonuses;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class CollectDailyBonusCommand : DeferredCommand
    {
        private IDailyBonusService DailyBonusService { get; set; }
        private IUserService UserService { get; set; }
        private TimeSpan initialUtcOffset;
        private TimeSpan currentUtcOffset;

        [Parameter]
        public int Day { get; set; }

        public override OperationResult Execute()
        {
            var user = UserService.GetUser();
            // Both offsets are taken before Collect runs. A user created under winter time at +1h
            // who collects under summer time at +2h yields offsets of 1h and 2h.
            this.initialUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(user.CreatedOn.ToLocalTime());
            this.currentUtcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

            DailyBonusService.Collect(Day);
            return new OperationResult();
        }

        /// <summary>
        /// Reads fields that Execute sets. If built before Execute ran, the message would carry
        /// zero offsets.
        /// </summary>
        protected override DeferredMessage CreateCustomMessage()
        {
            return new CollectDailyBonusMessage(Day, initialUtcOffset, currentUtcOffset);
        }
    }
}
