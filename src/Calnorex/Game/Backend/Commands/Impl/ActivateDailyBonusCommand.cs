/*
 * Deferred command that activates the bonus for a given day through the daily bonus service. It
 * also builds the matching message carrying that same day.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Users;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.DailyBonuses;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class ActivateDailyBonusCommand : DeferredCommand
    {
        private IDailyBonusService DailyBonusService { get; set; }

        [Parameter]
        public int Day { get; set; }

        public override OperationResult Execute()
        {
            // The result carries no data; only the change made through the service matters.
            DailyBonusService.Activate(Day);
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new ActivateDailyBonusMessage(Day);
        }
    }
}
