/*
 * Asks the summon ball service to draw a new selection locally and queues a message with no
 * parameters for the server. The result is empty because no context is filled.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.SummonBalls;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class SelectSummonBallsCommand : DeferredCommand
    {
        private ISummonBallService SummonBallService { get; set; }

        /// <summary>
        /// Draws the summon balls offered until the selection expires again.
        /// </summary>
        public override OperationResult Execute()
        {
            SummonBallService.SelectSummonBalls();
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new SelectSummonBallsMessage();
        }
    }
}
