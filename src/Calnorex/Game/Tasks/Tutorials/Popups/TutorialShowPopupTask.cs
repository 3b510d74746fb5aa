using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class TutorialShowPopupTask : AbstractSubTask
	{
		public TutorialShowPopupTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() {
			return base.AtOnce();
		}

		/// <summary>
		/// Shows a popup created earlier. onTop defaults to false; when true it uses OnTop instead
		/// of the default Queued.
		/// </summary>
		public override IEnumerator Update() {
			Popup popup = GetParameterValue<Popup>("popup");
			bool onTop = TryGetParameterValue<bool>("onTop", false);
			PopupManager popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
			popupManager.Show(popup, onTop ? PopupShowOption.OnTop : PopupShowOption.Queued);
			yield return null;
		}
	}
}
