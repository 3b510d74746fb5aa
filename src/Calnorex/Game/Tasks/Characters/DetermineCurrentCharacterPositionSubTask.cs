/*
 * Reads the target character's current position and publishes it under "position" in one step,
 * keeping no state between runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Tasks.Characters {
    public class DetermineCurrentCharacterPositionSubTask : AbstractSubTask {
        public DetermineCurrentCharacterPositionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }

        public override IEnumerator Update() {
            var character = GetParameterValue<CharacterActorController>("target");
            // Uses the same key as DetermineAssignedItemPositionSubTask.
            SetParameterValue("position", character.GetPosition());
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }
    }
}
