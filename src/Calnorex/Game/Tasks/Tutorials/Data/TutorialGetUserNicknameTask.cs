/*
 * Copies the current user's nickname from the user facade into the output parameter, finishing
 * after one frame.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Facades.Users;


namespace Calnorex.Game.Tasks.Tutorials.Data
{
	public class TutorialGetUserNicknameTask : AbstractSubTask
	{
		public TutorialGetUserNicknameTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			UserFacade userFacade = Context.Instance.GetObject<UserFacade>("userFacade");
			string name = userFacade.GetNickname();
			// A null nickname is written as the literal text [NULL], so output is never null.
			SetParameterValue("output", name == null ? "[NULL]" : name);
			yield return null;
		}
	}
}
