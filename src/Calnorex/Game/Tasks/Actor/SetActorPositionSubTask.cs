/*
 * Places the ActorController passed as "actor" at the "position" parameter, in its parent's local
 * space, then yields one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Actor
{
    public class SetActorPositionSubTask : AbstractSubTask
    {
        public SetActorPositionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            ActorController actorController = GetParameterValue<ActorController>("actor");
            // A missing position falls back to Vector3.zero, which puts the actor at its parent's
            // origin instead of failing.
            Vector3 position = TryGetParameterValue<Vector3>("position", Vector3.zero);

            actorController.transform.localPosition = position;
            yield return null;
        }
    }
}
