using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Services.Combat;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class SetUpMissionCommand : DeferredCommand
    {
        private ICombatService CombatService { get; set; }
        private EnemyArmy enemyArmy;

        [Parameter]
        public int MissionCode { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        /// <summary>
        /// The result carries the enemy army under "enemyArmy", with the info left in the context.
        /// </summary>
        public override OperationResult Execute()
        {
            var context = new BasicOperationContext(Flags);
            enemyArmy = CombatService.SetUpMission(MissionCode, context);
            var info = GetInfo(context);
            info["enemyArmy"] = enemyArmy;
            return new OperationResult(info);
        }

        /// <summary>
        /// Execute must run first: the server checks the army it draws against this army's checksum.
        /// </summary>
        protected override DeferredMessage CreateCustomMessage()
        {
            return new SetUpMissionMessage(MissionCode, enemyArmy.GetChecksum(), Flags);
        }
    }
}
