/*
 * Configures the TutorialCharacterPopUp on the popUp transform from task parameters and shows it;
 * when waitToClose is true the task then yields each frame until the popup's OnClosed callback,
 * End, clears showing. Messages and gestures are '|'-separated lists paired by position, and
 * gestures fall back to text taken from each message's localized title. Skip and Cancel call Close
 * on the popup once one has been found.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Events.Achievements;

namespace Calnorex.Game.Tasks.Tutorials
{
	public class CreateTutorialCharacterPopUpTask : AbstractSubTask
	{
		private const char SEPARATOR = '|';
		private TutorialCharacterPopUp popUp;
		private bool showing = true;

		public CreateTutorialCharacterPopUpTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update() {
			Transform tr = GetParameterValue<Transform>("popUp");
			popUp = tr.gameObject.GetComponent<TutorialCharacterPopUp>();
			bool blockInput = TryGetParameterValue<bool>("blockInput", true);
			bool waitToClose = TryGetParameterValue<bool>("waitToClose", true);
			bool waiting = TryGetParameterValue<bool>("waiting", false);
			bool animTexts = TryGetParameterValue<bool>("animTexts", true);
			string[] messages = SplitList(GetParameterValue<string>("messages"));
			string[] gestures = GetGestures(messages);
			string anchor = GetParameterValue<string>("anchor");
			Dictionary<string, object> replaceObj = TryGetParameterValue<Dictionary<string, object>>("replaceObj", null);
			// anchor must be an exact Anchors member name; other text makes Enum.Parse throw
			// before anything is set on the popup.
			popUp.SetAnchor((TutorialCharacterPopUp.Anchors) System.Enum.Parse(typeof(TutorialCharacterPopUp.Anchors), anchor));
			popUp.SetBlockInput(blockInput);
			popUp.SetWaitToClose(waitToClose);
			popUp.SetWaitingIcon(waiting);
			if (replaceObj != null) {
				// For an achievement-completion event, achievementCode is written into the
				// caller's dictionary itself, overwriting any existing entry.
				AchievementCompleteEventArgs args = TryGetParameterValue<BasicEventArgs>("eventArgs", null) as AchievementCompleteEventArgs;
				if (args != null) {
					replaceObj["achievementCode"] = args.Achievement.Code;
				}
				popUp.AddReplaceObjs(replaceObj);
			}
			// showing is set and OnClosed assigned before Show, so a close that happens during Show
			// still ends the wait.
			showing = true;
			popUp.OnClosed = End;
			popUp.MessageIds = messages;
			popUp.Gestures = gestures;
			popUp.AnimTexts = animTexts;
			popUp.Show();
			// With waitToClose false the task ends right after Show, leaving the popup open.
			if (waitToClose) {
				while (showing) {
					yield return null;
				}
			}
		}

		private string[] GetGestures(string[] messages) {
			string gestures = TryGetParameterValue<string>("gestures", null);
			if (gestures == null) {
				// Look for gestures in every message's title
				I18n locale = Context.Instance.GetObject<I18n>("i18n");
				string[] data = new string[messages.Length];
				for (int i = 0; i < messages.Length; i++) {
					string value = locale[messages[i] + ".Title"];
					// Gesture text is what follows the last '.', minus its final character: a
					// title ending '.smile]' gives 'charsmile'; with no '.' the whole title minus
					// one character is used.
					int index = value.LastIndexOf('.') + 1;
					data[i] = "char" + value.Substring(index, value.Length - index - 1);
				}
				return data;
			} else {
				return SplitList(gestures);
			}
		}

		private string[] SplitList(string data) {
			return data.Split(SEPARATOR);
		}

		private void End() { showing = false; }

		public override void Skip() {
			base.Skip();
			if (popUp != null) {popUp.Close();}
		}

		public override void Cancel() {
			base.Cancel();
			if (popUp != null) {popUp.Close();}
		}
	}
}
