/*
 * Walks an actor in a straight line to a target position at constant speed, one step per frame.
 * Update reads the parameters, starts the walk animation and an optional sound, and optionally
 * turns the view to face the target. It then moves the actor's transform until it reaches the
 * target and finishes on the idle animation. The animation, sound and view are kept in fields so
 * Pause, Resume and Cancel can stop or restart them during the walk.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity.Extensions;

using Calnorex.Game.Combat;

using UnityEngine;

namespace Calnorex.Game.Tasks.Combat
{
	public class StraightWalkSubTask : AbstractSubTask
	{
		/// <summary>
		/// These fields are filled by Update and read by the helpers and by Pause, Resume and
		/// Cancel, so those overrides only have an effect once Update has started.
		/// </summary>
		private string animation;
		private object walkSoundId;
		private Sound walkSound;
		private bool idleOnEnd;

		private ActorViewController viewController;
		private Transform transform;

		public StraightWalkSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			ActorController actor = GetParameterValue<ActorController>("actor");
			object targetPositionObj = GetParameterValue<object>("targetPosition");
			bool local = TryGetParameterValue<bool>("local", false);
			float speed = GetParameterValue<float>("speed");
			animation = GetParameterValue<string>("animation");
			walkSoundId = TryGetParameterValue<object>("soundId", null);
			bool lookAt = TryGetParameterValue<bool>("lookAt", true);
			idleOnEnd = TryGetParameterValue<bool>("idleOnEnd", true);

			viewController = actor.viewController;
			transform = actor.transform;

			Vector3 targetPosition = Vector3.zero;
			// A WaypointView supplies its Position and a boxed Vector3 is used as it is; any other
			// object leaves the target at Vector3.zero.
			if (targetPositionObj is WaypointView)
			{
				targetPosition = ((WaypointView)targetPositionObj).Position;
			}
			else if (targetPositionObj is Vector3)
			{
				targetPosition = (Vector3)targetPositionObj;
			}

			PlayWalkingAnimation();
			PlaySound();

			// The direction is computed once from the starting position and reused on every frame,
			// which keeps the path a straight line.
			Vector3 direction = Vector3.Normalize(targetPosition - GetPosition(local));
			if (lookAt)
			{
				var orientation = Quaternion.identity;
				orientation.SetLookRotation(direction);

				// The rotation goes to the view's transform, while position changes go to the
				// actor's own transform.
				SetOrientation(orientation, local);
			}

			Vector3 currentPos = GetPosition(local);
			// Completion is judged by the Approximately extension, not by exact equality.
			while (!currentPos.Approximately(targetPosition))
			{
				Vector3 distToTarget = targetPosition - currentPos;
				Vector3 move = direction * (Time.deltaTime * speed);
				// The step is speed times frame time along the direction, cut to the remaining
				// offset when it would overshoot. At speed 4 and 0.02 s per frame the step is
				// 0.08; with only 0.05 left, the actor lands exactly on the target.
				Vector3 nextPos = currentPos + (move.magnitude > distToTarget.magnitude ? distToTarget : move);
				SetPosition(nextPos, local);

				currentPos = nextPos;

				yield return null;
			}

			// Snapping to the target removes any difference the approximate comparison allowed.
			SetPosition(targetPosition, local);

			StopWalkingAnimation();
			StopSound();
		}

		private void PlayWalkingAnimation()
		{
			if (viewController != null)
			{
				viewController.PlayAnimation(animation);
			}
		}

		private void StopWalkingAnimation()
		{
			if (viewController != null && idleOnEnd)
			{
				viewController.PlayAnimation("Idle");
			}
		}

		private void PlaySound()
		{
			if (walkSoundId != null)
			{
				SoundManager soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
				// A string id is played only when it is non-empty, and an int id is played by
				// number. An id of any other type plays nothing and leaves walkSound as it was.
				if (walkSoundId is string && !string.IsNullOrEmpty((string)walkSoundId))
				{
					walkSound = soundManager.PlaySound((string)walkSoundId);
				}
				else if (walkSoundId is int)
				{
					walkSound = soundManager.PlaySound((int)walkSoundId);
				}
			}
		}

		private void StopSound()
		{
			// A sound that has already completed is not stopped, and walkSound is cleared only
			// when Stop is called.
			if (walkSound != null && !walkSound.IsCompleted())
			{
				walkSound.Stop();
				walkSound = null;
			}
		}

		private Vector3 GetPosition(bool local)
		{
			return !local ? transform.position : transform.localPosition;
		}

		private void SetPosition(Vector3 position, bool local)
		{
			if (local)
			{
				transform.localPosition = position;
			}
			else
			{
				transform.position = position;
			}
		}

		private void SetOrientation(Quaternion orientation, bool local)
		{
			if (local)
			{
				viewController.transform.localRotation = orientation;
			}
			else
			{
				viewController.transform.rotation = orientation;
			}
		}

		/// <summary>
		/// Pausing stops the walk animation, switching to Idle only if idleOnEnd is set, and stops
		/// the sound. Resume calls PlaySound again, which replaces walkSound with what the sound
		/// manager returns.
		/// </summary>
		public override void Pause()
		{
			base.Pause();

			StopWalkingAnimation();
			StopSound();
		}

		public override void Resume()
		{
			base.Resume();

			PlayWalkingAnimation();
			PlaySound();
		}

		public override void Cancel()
		{
			base.Cancel();

			StopWalkingAnimation();
			StopSound();
		}
	}
}
