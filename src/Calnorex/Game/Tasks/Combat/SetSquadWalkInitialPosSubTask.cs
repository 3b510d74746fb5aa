/*
 * Sets the point a combat squad starts its walk-in from, unless the squad is dead, then yields
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Tasks.Combat
{
    public class SetSquadWalkInitialPosSubTask : AbstractSubTask
    {
        public SetSquadWalkInitialPosSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
            : base(parameters)
        {
        }
        
        public override bool AtOnce()
        {
            return false;
        }
        
        public override IEnumerator Update()
        {
            CombatSquad squad = GetParameterValue<CombatSquad>("squad");
            bool fromOutOfScene = TryGetParameterValue<bool>("fromOutOfScene", false);

            // For a dead squad nothing is set and the task ends without yielding.
            if (!squad.Dead)
            {                
                Vector3? fromPosition = TryGetParameterValue<Vector3?>("fromPosition", null);
                // An explicit fromPosition wins. Only when it is absent and fromOutOfScene is true
                // does the squad's out-of-scene position fill in; if neither applies, null is
                // passed on.
                if (fromOutOfScene && fromPosition == null)
                {
                    fromPosition = squad.OutOfScenePosition;
                }

                squad.SetWalkInInitialPos(fromPosition);

                yield return null;
            }            
        }
    }
}
