/*
 * Waits for the close event of the popup named by popupName, registering a handler that clears
 * waiting and removing it once the wait loop ends. With checkQueued true the task ends at once
 * when the manager shows nothing and has nothing queued, so nothing is waited on while the popup
 * manager is idle.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Popups;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class TutorialWaitClosePopupTask : AbstractSubTask
	{
		private bool waiting;

		public TutorialWaitClosePopupTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update() {
			bool checkQueued = TryGetParameterValue("checkQueued", false);
			PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			if (checkQueued && !popupManager.IsShowingPopup && !popupManager.HasQueuedPopups) {
				yield break;
			}
			// Without checkQueued, or with a popup showing or queued, the wait starts no matter
			// which popup that is.
			string popupName = GetParameterValue<string>("popupName");
			BasicEventManager eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
			eventManager.AddHandler<ClosePopupEventArgs>(OnPopupClosed, popupName);
			waiting = true;
			while (waiting) {
				yield return null;
			}
			// The handler is removed only here, after the loop has seen waiting cleared, not
			// inside OnPopupClosed.
			eventManager.RemoveHandler<ClosePopupEventArgs>(OnPopupClosed);
		}

		private void OnPopupClosed(object sender, ClosePopupEventArgs args) {
			waiting = false;
		}
	}
}
