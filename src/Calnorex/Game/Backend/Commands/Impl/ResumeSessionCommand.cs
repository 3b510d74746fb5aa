/*
 * Resumes a play session. Execute lets the activity service fill a fresh context and returns what
 * it gathered, and the message to the server carries no data.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Services.Activities;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class ResumeSessionCommand : DeferredCommand
    {
        private IActivityService ActivityService { get; set; }

        /// <summary>
        /// The rewards for coming back, if any, come in the result.
        /// </summary>
        public override OperationResult Execute()
        {
            var context = new BasicOperationContext();
            // The service writes into the context, and GetInfo reads it back only after the call
            // returns.
            ActivityService.ResumeSession(context);
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new ResumeSessionMessage();
        }
    }
}
