/*
 * Walks a living squad to toPosition by stepping the squad's WalkOut enumerator once per frame
 * until it ends, discarding what it yields. A dead squad finishes at once.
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
    public class WalkSquadOutSubTask : AbstractSubTask
    {
        public WalkSquadOutSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return false;
        }

        public override IEnumerator Update()
        {
            CombatSquad squad = GetParameterValue<CombatSquad>("squad");

            if (!squad.Dead)
            {
                // This is read only for a living squad, so a dead squad needs no toPosition
                // parameter.
                Vector3 toPosition = GetParameterValue<Vector3>("toPosition");

                var walking = squad.WalkOut(toPosition);
                while (walking.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }
}
