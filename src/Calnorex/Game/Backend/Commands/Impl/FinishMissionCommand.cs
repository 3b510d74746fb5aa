/*
 * Finishes a mission. Execute settles the outcome locally through the combat service, and
 * CreateCustomMessage sends the same outcome to the server. The message adds Seed and
 * CombatEvents, which Execute does not use, and leaves out EnemyArmy, which only the local call
 * receives. Flags reach both paths unchanged.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Backend.Messages.Impl;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Events;
using Calnorex.Game.Services.Combat;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class FinishMissionCommand : DeferredCommand
    {
        private ICombatService CombatService { get; set; }

        [Parameter]
        public int MissionCode { get; set; }

        [Parameter]
        public EnemyArmy EnemyArmy { get; set; }

        [Parameter]
        public int Seed { get; set; }

        [Parameter]
        public CombatResult Result { get; set; }

        [Parameter]
        public Bag<int> UsedSpells { get; set; }

        [Parameter]
        public IList<int> UserSurvivorUnitsIds { get; set; }

        [Parameter]
        public IList<int> EnemySurvivorUnitsIds { get; set; }

        [Parameter]
        public IList<int> CollectedUnitsIds { get; set; }

        [Parameter]
        public IList<int> HeroVictimsUnitsIds { get; set; }

        [Parameter]
        public IList<ICombatEvent> CombatEvents { get; set; }

        [Parameter]
        public OperationFlag[] Flags { get; set; }

        /// <summary>
        /// The result carries what the finish left in the context, the rewards under
        /// "MissionReward" among them.
        /// </summary>
        public override OperationResult Execute()
        {
            // The same Flags shape the local context and travel in the message, so the local
            // finish and the sent request run with the same operation options.
            var context = new BasicOperationContext(Flags);
            CombatService.FinishMission(MissionCode, EnemyArmy, Result, UsedSpells, UserSurvivorUnitsIds, EnemySurvivorUnitsIds,
                CollectedUnitsIds, HeroVictimsUnitsIds, context);
            return new OperationResult(GetInfo(context));
        }

        protected override DeferredMessage CreateCustomMessage()
        {
            // MissionCode and Seed are sent in place of EnemyArmy, which stays local.
            return new FinishMissionMessage(MissionCode, Seed, Result, UsedSpells, UserSurvivorUnitsIds, EnemySurvivorUnitsIds,
                CollectedUnitsIds, HeroVictimsUnitsIds, CombatEvents, Flags);
        }
    }
}
