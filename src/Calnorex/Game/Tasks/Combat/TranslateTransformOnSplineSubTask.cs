/*
 * Moves a transform along a Catmull-Rom spline built through the nodes of a WalkPath, one step per
 * frame. Setup loads the parameters into the fields that the position and orientation helpers
 * read, so it must run before them. Update builds the spline points; for each point it turns the
 * transform toward it and then applies the positions produced by SubPath until the point is
 * reached.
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
    public class TranslateTransformOnSplineSubTask : AbstractSubTask
    {
        private WalkPath path;
        private Transform source;
        private bool local;
        private int slices;
        private float speed;
        private bool loop;

        private Vector3 currentNode;

        public TranslateTransformOnSplineSubTask (Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters) 
            : base(parameters)
        {
        }
        
        public override IEnumerator Update()
        {
            Setup();

            var pathNodes = new List<Vector3>();
            foreach (var pathNode in path.Nodes)
            {
                pathNodes.Add(pathNode.Position);
            }
			// The node positions, the slice count and the loop flag (defaults 5 and true) produce
			// the list of points that are actually visited.
			var splineNodes = CatmullRomSpline.NewCatmullRom(pathNodes.ToArray(), slices, loop);

            var orientation = new Quaternion();

			// When the transform already sits on the first path node, the normalized offset has
			// zero length, the magnitude check fails and the default-constructed quaternion is
			// kept.
			var forward = Vector3.Normalize(path.Nodes[0].Position - GetPosition());
			if (Mathf.Approximately(forward.magnitude, 1))
			{
				orientation = Quaternion.LookRotation(forward);
			}

            Vector3? prevNode = null;
            foreach (var node in splineNodes)
            {               
                currentNode = node;


                // The first spline point keeps the heading toward the first path node. Each later
                // point faces along the offset from the current position to that point.
                if (prevNode != null)
                {
                    Vector3 direction = currentNode - GetPosition();
                    orientation = Quaternion.LookRotation(direction);
                }            

                // Orientation and position are set on every frame of the segment. SetPosition must
                // run between steps, because SubPath measures each new step from the current
                // position.
                foreach (Vector3 currentPosition in SubPath(currentNode))
                {
                    SetOrientation(orientation);

                    SetPosition(currentPosition);

                    yield return null;
                }

                prevNode = node;
            }
        }

        public IEnumerable<Vector3> SubPath (Vector3 toPos)
        {
            // Steps stop once the transform is within 0.01 units of toPos. Each step moves the
            // fraction deltaTime*speed/distance of the remaining offset, clamped to 1: at speed 8
            // and 0.02 s frames that is 0.16 units, and with 0.1 left the fraction clamps to 1 so
            // the step lands on toPos.
            for (var direction = toPos - GetPosition(); direction.magnitude >= 0.01f; direction = toPos - GetPosition())
            {
                yield return GetPosition() + Mathf.Clamp01(Time.deltaTime * speed / direction.magnitude) * direction;
            }
        }

        /// <summary>
        /// Defaults are local false, slices 5, speed 8 units per second and loop true; path and
        /// source are required.
        /// </summary>
        public void Setup()
        {
            path = GetParameterValue<WalkPath>("path");
            source = GetParameterValue<Transform>("source");
            local = TryGetParameterValue<bool>("local", false);
            slices = TryGetParameterValue<int>("slices", 5);
            speed = TryGetParameterValue<float>("speed", 8);
            loop = TryGetParameterValue<bool>("loop", true);
        }

        /// <summary>
        /// The local flag decides whether every read and write uses local or world space.
        /// </summary>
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
