/*
 * Creates a popup by name, with optional replaceObj values, and shows it straight away through the
 * popup manager's single-argument Show, ending after one frame without waiting for the popup to
 * close.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class TutorialOpenPopupTask : AbstractSubTask
	{
		public TutorialOpenPopupTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() {
			return base.AtOnce();
		}

		public override IEnumerator Update() {
			string name = GetParameterValue<string>("popupName");
			object replaceObj = TryGetParameterValue<object>("replaceObj", null);
			PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			// replaceObj must be absent or a Dictionary<string, object>, or this cast throws.
			Popup popup = popupManager.Create<Popup>(name, (Dictionary<string, object>) replaceObj);
			popupManager.Show(popup);
			yield return null;
		}
	}
}
