/*
 * Either marks a goal as shown or collects it through the goal service, and builds the matching
 * show or collect message for the server.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Goals;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Marks a goal as shown to the player, or collects its reward.
    /// </summary>
    public class GoalCommand : DeferredCommand
    {
        private IGoalService GoalService { get; set; }

        [Parameter]
        public int GoalCode { get; set; }

        [Parameter]
        public bool Collect { get; set; }

        public override OperationResult Execute()
        {
            // Collect is the only switch. When it is false, the goal is only shown and nothing is
            // collected.
            if (Collect)
            {
                GoalService.CollectGoal(GoalCode);
            }
            else
            {
                GoalService.ShowGoal(GoalCode);
            }
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            var body = new JSONObject();
            // The body holds just the goal code. The remote command name carries the show or
            // collect choice.
            body.Add("goal", GoalCode);
            return new DeferredCommandMessage(Collect ? "com.calnorex.game.flex.command.goal.CollectGoalRemoteCommand" : "com.calnorex.game.flex.command.goal.ShowGoalRemoteCommand", body);
        }
    }
}
