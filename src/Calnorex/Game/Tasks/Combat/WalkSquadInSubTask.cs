/*
 * Plays a living squad's entry walk and then sets its units idle, while a dead squad does nothing.
 * The start point comes from fromPosition, or otherwise from the squad's out-of-scene position
 * when fromOutOfScene is set. The squad is placed there before walking when setInitialPosition is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Combat;
using UnityEngine;
using Calnorex.Commons.Utils.Unity.Extensions;

namespace Calnorex.Game.Tasks.Combat
{
    public class WalkSquadInSubTask : AbstractSubTask
    {
        public WalkSquadInSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return false;
        }

        public override IEnumerator Update()
        {
            var squad = GetParameterValue<CombatSquad>("squad");
            var mustWalkIn = TryGetParameterValue("mustWalkIn", true);
            var setInitialPosition = TryGetParameterValue("setInitialPosition", true);

            if (!squad.Dead)
            {

                // Playing squad I.N.T.R.O (S.Q.U.A.D.)
                Vector3? fromPosition = TryGetParameterValue<Vector3?>("fromPosition", null);
                if (mustWalkIn)
                {
                    var fromOutOfScene = TryGetParameterValue("fromOutOfScene", false);
                    // An explicit fromPosition takes precedence over fromOutOfScene.
                    if (!fromPosition.HasValue && fromOutOfScene)
                    {
                        fromPosition = squad.OutOfScenePosition;
                    }

                    // Now we can setup the initial position before walking in
                    if (setInitialPosition)
                    {
                        squad.SetWalkInInitialPos(fromPosition);
                    }
                }
                // Without a walk-in WalkIn gets no start, so the squad does not walk but its arrival
                // is still reported.
                var walking = squad.WalkIn(mustWalkIn ? fromPosition : null);
                // WalkIn's enumerator is stepped by hand once per frame and its yielded values are
                // ignored, so this subtask lasts exactly as long as the walk.
                while (walking.MoveNext())
                {
                    yield return null;
                }

                // Without a walk-in, the initial position is set with null only after WalkIn has
                // finished.
                if (!mustWalkIn && setInitialPosition)
                {
                    squad.SetWalkInInitialPos(null);
                }

                squad.UnitController.Idle();
            }
        }
    }
}
