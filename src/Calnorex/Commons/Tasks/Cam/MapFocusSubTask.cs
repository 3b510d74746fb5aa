/*
 * Sub-task version of the camera focus move, set up entirely through parameters, including an
 * easing curve picked by name. While the camera moves it turns off keyboard keys and tutorial UI
 * interactions and saves their earlier states in fields. It restores them when the move ends or on
 * Cancel. The kinematic flag is saved and forced on in the same way. With no "camera" parameter it
 * only yields once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Commons.Tasks.Cam
{
	public class MapFocusSubTask : AbstractSubTask
	{
		private bool previousKeysEnabled;
		private bool previousInteractionsEnabled;
		private bool previousKinematicState;
		/// <summary>
		/// True only between DisableInteractions and RestoreInteractions, so Cancel restores
		/// interactions only while they are disabled here.
		/// </summary>
		private bool interactionsDisabled;

		private CameraController cameraController;

		public MapFocusSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override void Cancel()
		{
			// The flags restored here are only set once Update has run with a camera, so
			// interactions are only restored after they were disabled.
			base.Cancel();
			if (null != cameraController)
			{
				cameraController.IsKinematic = previousKinematicState;
			}
			if (interactionsDisabled)
			{
				RestoreInteractions();
			}
		}

		public override IEnumerator Update ()
		{
			this.cameraController = TryGetParameterValue<CameraController>("camera");
			Vector3 target = GetParameterValue<Vector3>("target");
			// Same defaults as Focus: 0.1 to 1.5 seconds at about 12.57 units per second.
			float minTime = this.TryGetParameterValue<float>("minTime", 0.1f);
			float maxTime = this.TryGetParameterValue<float>("maxTime", 1.5f);
			float speed = this.TryGetParameterValue<float>("speed", Mathf.Sqrt(2) * 40f / 4.5f);
			// The curve is picked by this name from Easing.Vector3.EaseByType, with "EaseNone"
			// when no easing is given.
			string easingType = this.TryGetParameterValue<string>("easing", "EaseNone"); 

			if (null != cameraController)
			{
				DisableInteractions();
				previousKinematicState = cameraController.IsKinematic;
				cameraController.IsKinematic = true;

				float elapsedTime = 0;
				Vector3 to = Vector3.zero;
				Vector3 from = cameraController.GetCurrentFocusPoint();
				cameraController.ComputeFocusPoint(target, out to);
				float distance = Vector3.Distance(from, to);
				float totalTime = Mathf.Clamp(distance/speed, minTime, maxTime);
				Easing.Vector3.EaseFunction easing = Easing.Vector3.EaseByType[easingType];

				// Unlike Focus, this loop moves first and yields after, so the first frame uses
				// fraction 0. If the controller turns null partway, the loop stops early.
				while (elapsedTime < totalTime)
				{
					if (null != cameraController)
					{
						Vector3 currentPos = Easing.Tween(from, to, elapsedTime/totalTime, easing);
						cameraController.MoveTo(currentPos);
						elapsedTime += Time.deltaTime;
						yield return null;
					}
					else
					{
						break;
					}
				}

				if (null != cameraController)
				{
					cameraController.MoveTo(to);
					cameraController.IsKinematic = previousKinematicState;
				}
				// Runs whenever the camera branch was entered, even if the loop broke early.
				RestoreInteractions();
			}
			yield return null;
		}

		private void DisableInteractions()
		{
			KeyController keyController = Context.Instance.GetObject<KeyController>("keyController");
			previousKeysEnabled = keyController.KeysEnabled;
			keyController.SetKeysEnabled(false);

			TutorialUIInteractionController interactions =
				Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");
			// Saves whether interactions were on, so restoring turns them off again instead of on
			// when they were already off.
			previousInteractionsEnabled = !interactions.IsDisabled;
			interactions.DisableAllInteraction();
			interactionsDisabled = true;
		}

		private void RestoreInteractions()
		{
			// Cleared first, so a Cancel after a normal finish does not restore a second time.
			interactionsDisabled = false;
			KeyController keyController = Context.Instance.GetObject<KeyController>("keyController");
			keyController.SetKeysEnabled(previousKeysEnabled);

			TutorialUIInteractionController interactions =
				Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");
			if (previousInteractionsEnabled)
			{
				interactions.RestoreAllInteraction();
			}
			else
			{
				interactions.DisableAllInteraction();
			}
		}
	}
}
