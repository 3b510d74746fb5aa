/*
 * Asks the popup manager to close its current popup through TryCloseCurrentPopup, then ends after
 * one frame; AtOnce returns the base result instead of true as most tasks here do.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class TutorialCloseCurrentPopUpTask : AbstractSubTask
	{
		public TutorialCloseCurrentPopUpTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() {
			return base.AtOnce();
		}

		public override IEnumerator Update() {
			PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			popupManager.TryCloseCurrentPopup();
			yield return null;
		}
	}
}
