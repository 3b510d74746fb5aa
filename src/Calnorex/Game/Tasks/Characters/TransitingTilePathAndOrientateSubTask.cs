/*
 * Walks a Transform along a list of world positions while turning it toward each one. Per point,
 * ProcessStep prepares a SetOrientationSubTask and a MoveToPositionSubTask, and Update advances
 * both enumerators once per frame until both are done before going on to the next point. The two
 * helper tasks are created once in Setup and reconfigured for every step.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Characters
{
	public class TransitingTilePathAndOrientateSubTask : TransitingTilePathSubTask
	{
		private SetOrientationSubTask orientationTask;

		private float speedRotation;

		private bool conserveHeight;

		private List<Vector3> path;

		public TransitingTilePathAndOrientateSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			DevelopGrid.AddPath(path);
			foreach (var tilePosition in path)
			{
				IEnumerator turningUpdater;
				IEnumerator movingUpdater;
				ProcessStep(tilePosition, out turningUpdater, out movingUpdater);
				bool turning = true;
				bool moving = true;
				bool totalResult = true;
				// The two enumerators run side by side, and an enumerator that has finished is no
				// longer advanced. A frame is yielded only while at least one of them is still
				// running, so the next point starts in the same frame.
				do
				{
					if (turning)
					{
						turning = turningUpdater.MoveNext();
					}
					if (moving)
					{
						moving = movingUpdater.MoveNext();
					}
					totalResult = turning || moving;
					if (totalResult)
					{
						yield return null;
					}
				}
				while (totalResult);
			}
		}

		private void ProcessStep(Vector3 to, out IEnumerator turningUpdater, out IEnumerator movingUpdater)
		{
			if (conserveHeight)
			{
				// Keeps the current height so that both the turn and the move stay level.
				to.y = target.position.y;
			}
			// The turn is given the movement speed as its rotation speed.
			orientationTask.Setup(to, target, speed);
			turningUpdater = orientationTask.Update();
			movementTask.Setup(target, to, speed);
			movingUpdater = movementTask.Update();
		}

		/// <summary>
		/// Replaces the base Setup entirely, so the path here is a list of Vector3 read from the
		/// "path" parameter.
		/// </summary>
		protected override void Setup()
		{
			orientationTask = new SetOrientationSubTask();
			speedRotation = GetParameterValue<float>("speedRotation");
			conserveHeight = TryGetParameterValue<bool>("conserveHeight", false);
			target = GetParameterValue<Transform>("target");
			path = GetParameterValue<List<Vector3>>("path");
			speed = GetParameterValue<float>("speed");
			movementTask = new MoveToPositionSubTask();
		}

		public override void Cancel()
		{
			base.Cancel();
			orientationTask.Cancel();
			movementTask.Cancel();
		}
	}
}
