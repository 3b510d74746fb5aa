/*
 * Turns a character to face a position by driving a SetOrientationSubTask inside its own Update.
 * The target point's height is zeroed first, and the rotation speed comes from the optional
 * "speedRotation" parameter, which defaults to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Tasks.Characters {
    public class OrientateCharacterSubTask : AbstractSubTask {
        private Vector3 position;
        private CharacterActorController character;
        private SetOrientationSubTask orientationTask;
        private float speedRotation;

        public OrientateCharacterSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }

        public override IEnumerator Update() {
            Setup();
            var updater = orientationTask.Update();
            // Steps the inner task's enumerator and yields once per step, so this task lasts as
            // many frames as the inner update has steps.
            while(updater.MoveNext()) {
                yield return null;
            }
        }

        public override bool AtOnce() {
            // A speed of zero, which is also the default, marks the task as completing at once.
            bool atOnce = speedRotation == 0;
            return atOnce;
        }

        private void Setup() {
            character = GetParameterValue<CharacterActorController>("target");
            position = GetParameterValue<Vector3>("position");
            position.y = 0;
            speedRotation = TryGetParameterValue<float>("speedRotation", 0);

            orientationTask = new SetOrientationSubTask();
            orientationTask.Setup(position, character.transform, speedRotation);
        }
    }
}
