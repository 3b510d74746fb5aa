/*
 * Creates a popup by name through the popup manager without showing it and tries to store it in
 * the popup parameter, which TutorialShowPopupTask reads to display it.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class TutorialCreatePopupTask : AbstractSubTask
	{
		public TutorialCreatePopupTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() {
			return base.AtOnce();
		}

		public override IEnumerator Update() {
			string name = GetParameterValue<string>("popupName");
			object replaceObj = TryGetParameterValue<object>("replaceObj", null);
			PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			// replaceObj must be absent or a Dictionary<string, object>; any other type fails this
			// cast.
			Popup popup = popupManager.Create<Popup>(name, (Dictionary<string, object>) replaceObj);
			TrySetParameterValue("popup", popup);
			yield return null;
		}
	}
}
