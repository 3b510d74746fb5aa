/*
 * Starts a mission with the player's army. The combat service starts it locally by MissionCode,
 * and the message sends the same code and army to the server; the result is empty.
 */
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Services.Combat;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class StartMissionCommand : DeferredCommand
    {
        private ICombatService CombatService { get; set; }

        [Parameter]
        public int MissionCode { get; set; }

        [Parameter]
        public UserArmy Army { get; set; }

        public override OperationResult Execute()
        {
            CombatService.StartMission(MissionCode, Army);
            return new OperationResult();
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            return new StartMissionMessage(MissionCode, Army);
        }
    }
}
