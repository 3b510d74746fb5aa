/*
 * Moves an actor along a smooth curve through a WalkPath's node positions, one small step per
 * frame. Update reads the parameters, gives the node positions, slices and loop to
 * CatmullRomSpline.NewCatmullRom, and then walks to each returned spline node in turn through
 * SubPath. SubPath re-reads the transform on every step, so Update must write each yielded
 * position before asking for the next one. Position goes to the actor's transform and rotation
 * goes to its view controller's transform, both local or world according to the local flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Game.Tasks.Combat
{
    public class WalkOnSplineSubTask : AbstractSubTask
    {
        private WalkPath path;
        private bool local;
        private int slices;
        private float speed;
        private bool loop;

        private ActorController controller;
        private ActorViewController viewController;

        private Transform source;
        private Vector3 currentNode; //Node of the catmull-rom spline

        public WalkOnSplineSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {
        }

        public override IEnumerator Update()
        {
            Setup();

            var pathNodes = new List<Vector3>();

            foreach (var pathNode in this.path.Nodes)
            {
                pathNodes.Add(pathNode.Position);
            }

            var splineNodes = CatmullRomSpline.NewCatmullRom(pathNodes.ToArray(), this.slices, this.loop);

            //setting the initial orientation

            var orientation = new Quaternion();
            //Check for possible Vector3.forward
            var forward = Vector3.Normalize(this.path.Nodes[0].Position - this.GetPosition());
            // Vector3.Normalize returns a zero vector when the actor already stands on the first
            // node. The magnitude check keeps LookRotation from getting that zero direction, and
            // in that case the orientation stays as created above.
            if (Mathf.Approximately(forward.magnitude, 1f))
            {
                orientation = Quaternion.LookRotation(forward);
            }

            Vector3? prevNode = null;
            foreach (var node in splineNodes)
            {
                this.currentNode = node;

                // From the second spline node on, the actor faces from where it now stands toward
                // the next node. The first spline node keeps the initial orientation.
                if (prevNode.HasValue)
                {
                    var direction = this.currentNode - GetPosition();
                    orientation = Quaternion.LookRotation(direction);
                }

                foreach (var currentPosition in this.SubPath(this.currentNode))
                {
                    this.SetOrientation(orientation);

                    this.SetPosition(currentPosition);

                    yield return null;
                }

                prevNode = node;
            }
        }

        /// <summary>
        /// Each step covers Mathf.Clamp01(deltaTime * speed / remaining) of the remaining vector,
        /// which is deltaTime * speed per frame until less than that remains, and then exactly
        /// toPos. Example: speed 8 at deltaTime 0.02 gives 0.16 per frame, so from 1 unit away
        /// there are six steps of 0.16 and then one clamped step of 0.04. The walk ends once under
        /// 0.01 remains.
        /// </summary>
        public IEnumerable<Vector3> SubPath(Vector3 toPos)
        {
            var direction = toPos - this.GetPosition();
            var magnitude = Vector3.Magnitude(direction);
            while (magnitude >= 0.01f)
            {
                yield return this.GetPosition() + Mathf.Clamp01(Time.deltaTime * this.speed / magnitude) * direction;
                direction = toPos - this.GetPosition();
                magnitude = Vector3.Magnitude(direction);
            }
        }

        public void Setup()
        {
            // path and actor are required. local defaults to false, slices to 5, speed to 8 units
            // per second and loop to true.
            this.path = GetParameterValue<WalkPath>("path");
            this.local = TryGetParameterValue<bool>("local", false);
            this.slices = TryGetParameterValue<int>("slices", 5);
            this.speed = TryGetParameterValue<float>("speed", 8f);
            this.loop = TryGetParameterValue<bool>("loop", true);

            this.controller = GetParameterValue<ActorController>("actor");
            this.viewController = this.controller.viewController;
            this.source = this.controller.transform;
        }

        public Vector3 GetPosition()
        {
            if (this.local)
            {
                return this.source.localPosition;
            }
            else
            {
                return this.source.position;
            }
        }

        public void SetPosition(Vector3 p)
        {
            if (this.local)
            {
                this.source.localPosition = p;
            }
            else
            {
                this.source.position = p;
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
