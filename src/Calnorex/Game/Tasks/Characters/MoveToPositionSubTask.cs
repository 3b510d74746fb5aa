/*
 * Moves a Transform in a straight line toward a point at a given speed, one step per frame, until
 * it arrives. It can be configured directly through the constructor or the Setup overload, or from
 * the "target", "to" and "movementSpeed" parameters. Update calls the parameterless Setup on every
 * run, which leaves directly set values untouched when there are no parameters. Arrival is
 * detected by distance or by matching x and z, after which the position is snapped exactly to the
 * target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Characters {
    public class MoveToPositionSubTask : AbstractSubTask {
        private Transform target;
        private Vector3 to;
        private float movementSpeed;
        private float limit;

        public MoveToPositionSubTask() : base(null) {}
        public MoveToPositionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public MoveToPositionSubTask(Transform target, Vector3 to, float movementSpeed) : base(null) {
            Setup(target, to, movementSpeed);
        }

        public void Setup(Transform target, Vector3 to, float movementSpeed) {
            this.target = target;
            this.to = to;
            this.movementSpeed = movementSpeed;
            // limit is the distance covered in one frame at the current frame time, since
            // movementSpeed / (1 / deltaTime) equals movementSpeed * deltaTime. Example: speed 5
            // at 0.02 s gives 0.1.
            this.limit = movementSpeed / (1f / Time.deltaTime);
        }

        public void Setup() {
            if(HasParameters) {
                this.target = GetParameterValue<Transform>("target");
                this.to = GetParameterValue<Vector3>("to");
                this.movementSpeed = GetParameterValue<float>("movementSpeed");
                this.limit = movementSpeed / (1f / Time.deltaTime);
            }
        }

        public override IEnumerator Update() {
            Setup();
            while(!MoveToTarget()) {
                yield return null;
            }
        }

        public bool AtOnce() {
            return false;
        }

        private bool MoveToTarget() {
            Vector3 direction = (to - target.position);
            float distance = direction.magnitude;
            float frameSpeed = movementSpeed * Time.deltaTime;

            Vector3 movement = direction.normalized * frameSpeed;
            target.position += movement;
            // distance was measured before this frame's step, so the snap triggers once the gap at
            // the start of the frame was within limit. The x/z test ignores height, so a differing
            // y still counts as arrival and is then set by the snap.
            if(distance <= limit || to.x == target.position.x && to.z == target.position.z) {
                target.position = to;
                return true;
            }

            return false;
        }

        public override void Cancel() {
            base.Cancel();
        }
    }
}
