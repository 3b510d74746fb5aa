/*
 * Moves the first CardLayout found in the scene to the card with the given cardId, instantly when
 * instant is true, and keeps the task running until the layout stops tweening.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class TutorialMoveToCardTask : AbstractSubTask
	{
		public TutorialMoveToCardTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update() {
			string cardId = GetParameterValue<string>("cardId");
			bool instant = TryGetParameterValue("instant", false);
			CardLayout layout = GameObject.FindObjectOfType<CardLayout>();
			if (layout == null) {
				throw new System.InvalidOperationException("Dont't exist a CardLayout in scene!");
			}
			layout.MoveTo(cardId, instant);
			// The condition is checked before any yield, so if IsTweening is already false the
			// task ends without waiting a frame.
			while (layout.IsTweening) {
				yield return null;
			}
		}
	}
}
