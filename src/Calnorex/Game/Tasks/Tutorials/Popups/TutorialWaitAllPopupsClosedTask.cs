/*
 * Keeps the task running, checking once per frame, until the popup manager neither shows a popup
 * nor holds queued ones; when both are already false the task ends without yielding.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class TutorialWaitAllPopupsClosedTask : AbstractSubTask
	{
		private bool waiting;

		public TutorialWaitAllPopupsClosedTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update() {
			PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			while (popupManager.IsShowingPopup || popupManager.HasQueuedPopups) {
				yield return null;
			}
		}
	}
}
