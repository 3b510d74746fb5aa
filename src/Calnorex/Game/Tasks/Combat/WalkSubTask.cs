/*
 * Walks an actor through every node of a WalkPath in order, playing each node's animation and an
 * optional walk sound. For each node, Update draws positions from SubPath, turns the view toward
 * that frame's movement and writes the position before yielding. SubPath re-reads the transform,
 * so that write is what moves it forward. At the end and on Cancel, the sound is stopped and Idle
 * is played. Pause and Resume stop and restart the current node's animation once walking has
 * begun.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Unity.Extensions;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Game.Tasks.Combat
{
    public class WalkSubTask : AbstractSubTask
    {
        private ActorController controller;
        private ActorViewController viewController;
        private Transform transform;
        private WalkPath path;
        private bool local;
        private bool lookAt;
        /// <summary>
        /// Holds an int or a string sound id. Any other type plays no sound.
        /// </summary>
        private object walkSoundId;
        private Sound walkSound;

        /// <summary>
        /// Set as each node starts. Pause and Resume use it to tell whether walking has begun.
        /// </summary>
        private WalkPathNode currentNode;

        public WalkSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override void Pause()
        {
            base.Pause();
            if (this.currentNode != null)
            {
                this.viewController.StopAnimation();
            }
        }

        public override void Resume()
        {
            base.Resume();
            if (this.currentNode != null)
            {
                this.viewController.PlayAnimation(this.currentNode.AnimationName);
            }
        }

        public override void Cancel()
        {
            base.Cancel();
            // viewController is still null when Cancel comes before Setup has run.
            if (this.viewController != null)
            {
                this.viewController.PlayAnimation("Idle");
            }
            this.StopSound();
        }

        public override IEnumerator Update()
        {
            Setup();

            if (this.walkSoundId != null)
            {
                var soundManager = Context.Instance.GetObject<SoundManager>("soundManager");

                if (this.walkSoundId is int)
                {
                    this.walkSound = soundManager.PlaySound((int)this.walkSoundId);
                }
                else if (this.walkSoundId is string)
                {
                    this.walkSound = soundManager.PlaySound((string)this.walkSoundId);
                }
            }

            var isFirstNode = true;
            var isLastNode = false;
            foreach (var node in this.path.Nodes)
            {
                // Compared by reference, so a node object that appears more than once counts as
                // the last node each time.
                isLastNode = this.path.Nodes[this.path.Nodes.Count - 1] == node;
                this.currentNode = node;

                this.viewController.PlayAnimation(node.AnimationName);

                foreach (var result in this.SubPath(node.Position, node.Speed, isFirstNode, isLastNode, node.Curve))
                {
                    // A zero step leaves the facing unchanged instead of assigning a zero forward
                    // vector.
                    if (result.Item2 != Vector3.zero)
                    {
                        viewController.transform.forward = Vector3.Normalize(result.Item2);
                    }

                    SetPosition(result.Item1);

                    yield return null;
                }
                isFirstNode = false;
            }

            this.StopSound();
            this.viewController.PlayAnimation("Idle");
        }

        private void StopSound()
        {
            // A sound that has already completed is left alone, and its reference is kept.
            if (this.walkSound != null && !this.walkSound.IsCompleted())
            {
                this.walkSound.Stop();
                this.walkSound = null;
            }
        }

        /// <summary>
        /// Samples the way to toPos as offsets from the start: x grows linearly with ratio, z
        /// follows animCurve scaled by direction.z, and y stays 0, so height never changes. ratio
        /// moves in steps of 0.02. Each frame spends deltaTime * speed * curvedRatio of distance by
        /// consuming whole sample segments and then lerping into the next one by the leftover
        /// fraction. Each yield gives the new position and its change since the previous yield.
        /// </summary>
        public IEnumerable<Tuple<Vector3, Vector3>> SubPath(Vector3 toPos, float speed, bool first, bool last, string curve)
        {
            var animCurve = CurveManager.instance.GetCurve(!string.IsNullOrEmpty(curve) ? curve : "walkCurveX");

            var initialPosition = this.GetPosition();
            var direction = toPos - this.GetPosition();
            var lastPosition = initialPosition;

            var startingPos = Vector3.zero;

            var currentPos = startingPos;
            float step = 0.02f;

            var ratio = step;
            // Stops once ratio reaches 1 or the actor stands on toPos, which happens only if the
            // caller applies each yielded position.
            while (ratio < 1 && !toPos.Approximately(GetPosition()))
            {
                var curvedRatio = 1.0f;
                // Speed is scaled by walkCurve only over the first half of the first node's
                // segment and the second half of the last node's segment. Mathf.Lerp clamps the
                // result to 0..1.
                if ((first && ratio <= 0.5f) || (last && ratio > 0.5f))
                {
                    curvedRatio = Mathf.Lerp(0, 1, CurveManager.instance.GetCurve("walkCurve").Evaluate(ratio));
                }
                var deltaDistOrig = Time.deltaTime * speed * curvedRatio;

                float z = 0.0f;
                z = animCurve.Evaluate(ratio) * direction.z;
                float x = 0.0f;
                x = ratio * direction.x;
                var nextPos = new Vector3(x, 0.0f, z);
                var deltaPos = nextPos - currentPos;
                var deltaDist = deltaPos.magnitude;

                float delt;
                // Example on a straight x path with a budget of 0.16 (speed 8, deltaTime 0.02):
                // seven 0.02 segments are consumed, leaving 0.02 against a 0.02 segment. LerpT is
                // then 1, so the frame ends at ratio 0.16, 0.16 along x.
                while ((delt = deltaDistOrig - deltaDist) > 0f && !currentPos.Approximately(direction))
                {
                    ratio += step;

                    deltaDistOrig = delt;
                    currentPos = nextPos;
                    z = animCurve.Evaluate(ratio) * direction.z;
                    x = ratio * direction.x;
                    nextPos = new Vector3(x, 0.0f, z);
                    deltaDist = Vector3.Distance(nextPos, currentPos);

                }

                var LerpT = (float)((float)deltaDistOrig / (float)deltaDist);
                currentPos = Vector3.Lerp(currentPos, nextPos, LerpT);

                var newPosition = initialPosition + currentPos;
                yield return new Tuple<Vector3, Vector3>(newPosition, newPosition - lastPosition);

                lastPosition = newPosition;
            }
        }

        public void Setup()
        {
            // path and actor are required. local defaults to false, lookAt to true and soundId to
            // null.
            this.path = GetParameterValue<WalkPath>("path");
            this.controller = GetParameterValue<ActorController>("actor");
            this.local = TryGetParameterValue<bool>("local", false);
            this.lookAt = TryGetParameterValue<bool>("lookAt", true);
            this.walkSoundId = TryGetParameterValue<object>("soundId", null);
            this.viewController = this.controller.viewController;
            this.transform = this.controller.transform;
        }

        public Vector3 GetPosition()
        {
            if (this.local)
            {
                return this.transform.localPosition;
            }
            else
            {
                return this.transform.position;
            }
        }

        public void SetPosition(Vector3 p)
        {
            if (this.local)
            {
                this.transform.localPosition = p;
            }
            else
            {
                this.transform.position = p;
            }
        }

        public Quaternion GetOrientation()
        {
            if (this.local)
            {
                return this.viewController.transform.localRotation;
            }
            else
            {
                return this.viewController.transform.rotation;
            }
        }

        public void SetOrientation(Quaternion orientation)
        {
            // lookAt is checked only here. Update turns the view by assigning transform.forward
            // directly.
            if (!this.lookAt)
            {
                return;
            }
            if (this.local)
            {
                this.viewController.transform.localRotation = orientation;
            }
            else
            {
                this.viewController.transform.rotation = orientation;
            }
        }
    }
}
