/*
 * Turns a Transform's forward direction toward a target direction, either at a given angular speed
 * over several frames or all at once when the speed is zero. It can be driven by its own
 * parameters or by a caller through the public Setup, which is the route
 * TransitingTilePathAndOrientateSubTask uses with the parameterless constructor.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Characters
{
	public class SetOrientationSubTask : AbstractSubTask
	{
		private Transform target;

		private Vector3 orientationTarget;

		/// <summary>
		/// Radians per second passed to RotateTowards. The value 0 means snap instantly.
		/// </summary>
		private float speed = 1.5f;

		public SetOrientationSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public SetOrientationSubTask() : this(null)
		{
		}

		public void Setup(Vector3 to, Transform target, float speed)
		{
			// Stores a unit direction from target toward to, not a point. If to equals the
			// position, the result is a zero vector.
			orientationTarget = (to - target.position).normalized;
			this.target = target;
			// Because target is now set, the private Setup skips reading parameters when Update
			// runs.
			this.speed = speed;
		}

		public override IEnumerator Update()
		{		
			Setup();
			while (!MoveToTarget())
			{
				yield return null;
			}
		}

		private bool MoveToTarget()
		{
			// Returns true on the first call, so Update ends without yielding.
			if (speed == 0)
			{
				MoveToTargetAtOnce();
				return true;
			}
			return MoveToTargetInSteps();
		}

		private bool MoveToTargetInSteps()
		{
			// Turns at most Time.deltaTime * speed radians per frame. At speed 1.5 and 60 fps that
			// is about 0.025 rad, so a 90 degree turn takes roughly 63 frames.
			var result = Vector3.RotateTowards(target.forward, orientationTarget, Time.deltaTime * speed, 0);

			target.forward = result;
			var diff = target.forward - orientationTarget;
			var diffMagnitude = diff.magnitude;
			
			// Finishes within 0.1 of the goal, or immediately for a zero goal direction.
			if (diffMagnitude <= 0.1f || orientationTarget.magnitude == 0) 
			{
				return true;
			}
			return false;
		}

		private void MoveToTargetAtOnce()
		{
			target.forward = orientationTarget;
		}

		private void Setup()
		{
			if (HasParameters && target == null)
			{
				target = GetParameterValue<Transform>("target");
				orientationTarget = GetParameterValue<Vector3>("orientation");
				if(HasParameterValue("speedRotation"))
				{
					speed = GetParameterValue<float>("speedRotation");
				}
			}
		}
	}
}
