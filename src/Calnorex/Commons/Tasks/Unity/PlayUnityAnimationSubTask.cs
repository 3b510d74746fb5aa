/*
 * Plays a named animator state on a target and can keep the task running until that state has
 * finished. Update resolves the target to a GameObject and takes the first Animator on it or below
 * it. It then either cross-fades or plays the state directly. When "waitForCompletion" is true,
 * which is the default, it yields frame by frame while it tracks layer 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Commons.Tasks.Unity {
	public class PlayUnityAnimationSubTask : AbstractSubTask {
		public PlayUnityAnimationSubTask (Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce () {
			return false;
		}

		public override IEnumerator Update () {
			// Get Parameters
			object target = GetParameterValue<object>("target");
			string animationName = GetParameterValue<string>("animationName");
			bool waitForCompletion = TryGetParameterValue("waitForCompletion", true);
			float? blendingTime = TryGetParameterValue<float?>("blendingTime", null);

			GameObject targetGO = null;
			if (target != null) {
				if (target is GameObject) {
					targetGO = target as GameObject;
				} else if (target is Component) {
					targetGO = ((Component) target).gameObject;
				} else if (target is Transform) {
					targetGO = ((Transform) target).gameObject;
				}

				if (targetGO != null) {
					var animator = targetGO.GetComponentInChildren<Animator>();
					if (animator != null) {
						AnimatorStateInfo currState = animator.GetCurrentAnimatorStateInfo(0);
						// The blending time in seconds becomes a fraction of the current state's
						// length before CrossFade: 0.25 s against a 2 s state gives 0.125. Without
						// a positive blending time and a positive current length, the state is
						// played with no blend.
						if (blendingTime != null && blendingTime.Value > 0 && currState.length > 0) {
							blendingTime = blendingTime.Value / (float) currState.length;
							animator.CrossFade(animationName, blendingTime.Value);
						} else {
							animator.Play(animationName);
						}

						// Wait until animation to start before start waiting to when it ends to prevent jumping frame
						if (waitForCompletion) {
							// The task waits for two things in turn: first for layer 0 to enter
							// the state, then for it to leave. A looping state therefore holds the
							// task until something else changes the state. Without waiting, Update
							// ends without yielding at all.
							while (!animator.GetCurrentAnimatorStateInfo(0).IsName(animationName)) {
								yield return null;
							}
							while (animator.GetCurrentAnimatorStateInfo(0).IsName(animationName)) {
								yield return null;
							}
						}
					}
				}
			}
		}
	}
}
