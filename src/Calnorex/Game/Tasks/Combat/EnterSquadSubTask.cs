/*
 * Sub-task that sends a combat squad into the fight. It reads the "squad" parameter and an
 * optional "walk" flag, which is true when absent. A dead squad is left alone; otherwise
 * EnterSquad is called. When walking, the coroutine yields once per frame until the squad's
 * WalkingIn turns false.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Transactions;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Users;

namespace Calnorex.Game.Tasks.Combat
{
    public class EnterSquadSubTask : AbstractSubTask
    {
        public EnterSquadSubTask(Dictionary<string, ITaskParameter> parameters)
            : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return false;
        }

        public override IEnumerator Update()
        {
            var squad = GetParameterValue<CombatSquad>("squad");
            bool walk = TryGetParameterValue<bool>("walk", true);

            if (!squad.Dead)
            {
                squad.EnterSquad(walk);

                // When walk is false, the coroutine ends right after EnterSquad without waiting.
                if (walk)
                {
                    while (squad.WalkingIn)
                        yield return null;
                }
            }
        }
    }
}
