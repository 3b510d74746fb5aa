/*
 * Pays for one task of a goal through the goal service and describes the same purchase for the
 * server. The flags go both into the local operation context and, encoded by
 * DeferredCommandMessage.GetJSON, into the message body, so both sides get the same options.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Goals;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Completes a task of a goal by paying its buy method.
    /// </summary>
    public class BuyGoalTaskCommand : DeferredCommand
    {
        private IGoalService GoalService { get; set; }

        [Parameter]
        public int GoalCode { get; set; }

        [Parameter]
        public int TaskCode { get; set; }

        [Parameter]
        public string BuyMethod { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        public override OperationResult Execute()
        {
            var context = new BasicOperationContext(Flags);
            GoalService.BuyGoalTask(GoalCode, TaskCode, BuyMethod, context);
            // The result carries whatever GetInfo reads from the context that BuyGoalTask has
            // used.
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            // The body keys are goal, task, buyMethod and flags. The codes are sent as given, with
            // no checks here.
            body.Add("goal", GoalCode);
            body.Add("task", TaskCode);
            body.Add("buyMethod", BuyMethod);
            body.Add("flags", DeferredCommandMessage.GetJSON(Flags));
            return new DeferredCommandMessage("com.calnorex.game.flex.command.goal.BuyGoalTaskRemoteCommand", body);
        }
    }
}
