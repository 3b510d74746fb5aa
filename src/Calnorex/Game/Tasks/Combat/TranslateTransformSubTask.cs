/*
 * Moves a transform through the nodes of a WalkPath in order, without smoothing, one step per
 * frame. Each node supplies the speed for the segment that ends at it. The heading for a segment
 * comes from the previous node's stored orientation, while the first segment faces the first node
 * instead. Setup must run first, because the helpers read the fields it fills.
 */
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Game.Combat;
using System.Collections;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Utils.Unity.Extensions;

namespace Calnorex.Game.Tasks.Combat
{
    public class TranslateTransformSubTask : AbstractSubTask
    {
        private WalkPath path;
        private Transform source;
        private bool local;

        public TranslateTransformSubTask (Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters) 
            : base(parameters)
        {
        }
        
        public override IEnumerator Update()
        {
            Setup();

            var orientation = new Quaternion();

            // If the transform already stands on the first node, the offset normalizes to zero,
            // the check fails and the default-constructed quaternion is kept for the first
            // segment.
            var forward = Vector3.Normalize(path.Nodes[0].Position - GetPosition());
            if (Mathf.Approximately(forward.magnitude, 1))
            {
                orientation = Quaternion.LookRotation(forward);
            }

            WalkPathNode prevNode = null;
            foreach (var node in path.Nodes)
            {              
                // From the second node on, the heading is the orientation stored on the node just
                // left, not the direction of travel.
                if (prevNode != null)
                {
                    orientation = prevNode.Orientation;
                }

                // node.Speed drives the segment that ends at this node. A segment whose start is
                // already within 0.01 units of the node yields no frames.
                foreach (Vector3 currentPosition in SubPath(node.Position, node.Speed))
                {
                    SetOrientation(orientation);

                    SetPosition(currentPosition);

                    yield return null;
                }

                prevNode = node;
            }
        }

        /// <summary>
        /// Each step covers deltaTime times speed, clamped so it never passes toPos, and is
        /// measured from the current position, so the caller must apply each step before asking for
        /// the next. Speed 5 with 0.02 s frames gives 0.1-unit steps until less than 0.1 remains,
        /// and then the step lands on toPos.
        /// </summary>
        public IEnumerable<Vector3> SubPath (Vector3 toPos, float speed)
        {
            for (var direction = toPos - GetPosition(); direction.magnitude >= 0.01f; direction = toPos - GetPosition())
            {
                yield return GetPosition() + Mathf.Clamp01(Time.deltaTime * speed / direction.magnitude) * direction;
            }
        }

        /// <summary>
        /// Only path, source and local are read here; speed comes from each node.
        /// </summary>
        public void Setup()
        {
            path = GetParameterValue<WalkPath>("path");
            source = GetParameterValue<Transform>("source");
            local = TryGetParameterValue<bool>("local", false);
        }

	    public Vector3 GetPosition ()
        {
            return local ? source.localPosition : source.position;
        }

	    public void SetPosition (Vector3 p)
        {
            if (local)
            {
                source.localPosition = p;
            }
            else
            {
                source.position = p;
            }
        }

		public Quaternion GetOrientation ()
        {
            return local ? source.localRotation : source.rotation;
        }

		public void SetOrientation (Quaternion orientation)
        {
            if (local)
            {
                source.localRotation = orientation;
            }
            else
            {
                source.rotation = orientation;
            }
        }
    }
}
