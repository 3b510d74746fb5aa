/*
 * Walks an avatar toward a fixed point at a constant speed. Start runs the base Start with the
 * callbacks, turns the avatar to face the target and plays the walking animation. Update then
 * steps the avatar every frame until it is within 0.1 units, snaps it onto the target and reports
 * Success.
 */
using System;
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Tasks.Characters {
    public class MoveToPosition : AbstractTask {
        AvatarController character;
        private Vector3 walkTarget;
        private float movementSpeed;
        private string walkingAnimation;
        private Nullable<Vector3> endingOrientation;

        public MoveToPosition(AvatarController character, Vector3 walkTarget, float movementSpeed, string walkingAnimation, Nullable<Vector3> endingOrientation = null) {
            this.character = character;
            this.walkTarget = walkTarget;
            this.movementSpeed = movementSpeed;
            this.walkingAnimation = walkingAnimation;
            this.endingOrientation = endingOrientation;
        }

        public override void Start(Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError) {
            base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);
            character.LookAtPosition(walkTarget, true);
            character.viewController.PlayAnimation(walkingAnimation);
        }

        public override IEnumerator Update() {
            // Waits for the end of the frame between steps. The avatar reference is checked after
            // each wait, and a null one triggers Cancel.
            while(!MoveToTarget()) {
                yield return new WaitForEndOfFrame();
                if(character == null) {
                    Cancel();
                    yield return null;
                }
            }
            Success();
        }

        private bool MoveToTarget() {
            Vector3 direction = (walkTarget - character.GetPosition());
            float distanceToTarget = direction.magnitude;

            // The snap puts the avatar exactly on the target, so small leftover gaps from the
            // per-frame steps do not remain.
            if(distanceToTarget <= 0.1f) {
                character.SetPosition(walkTarget);
                return true;
            }

            // Moves by speed times frame time along the unit direction. Example: speed 2 with a
            // 0.02 s frame moves 0.04 units, so starting 1 unit away takes about 23 steps before
            // the 0.1 snap.
            character.AddPosition(direction.normalized * (Time.deltaTime * movementSpeed));
            return false;
        }
    }
}
