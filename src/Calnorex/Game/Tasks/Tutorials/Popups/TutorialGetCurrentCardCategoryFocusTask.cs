/*
 * Fetches the screen target of the category icon on the current card of the CharacterSelectorPopup
 * that the popup manager holds as current, and writes it to output. It throws
 * InvalidOperationException when the current popup is none or of another type, or when the card
 * has no category focus.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class TutorialGetCurrentCardCategoryFocusTask : AbstractSubTask
	{
		public TutorialGetCurrentCardCategoryFocusTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update() {
			PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			CharacterSelectorPopup layout = popupManager.Current as CharacterSelectorPopup;
			if (layout == null) {
				throw new System.InvalidOperationException("Dont't exist a CharacterSelectorPopup in scene!");
			}
			IScreenTargetable focus = layout.GetCurrentCardCategoryFocus();
			if (focus == null) {
				throw new System.InvalidOperationException("The current card doesn't have category icon!");
			}
			SetParameterValue("output", focus);
			yield return null;
		}
	}
}
