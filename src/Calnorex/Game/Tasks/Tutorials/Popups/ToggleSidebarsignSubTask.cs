/*
 * Asks the current HUD to re-evaluate its sidebar sign through ISwitchSidebarSign and ends after
 * one frame; the cast throws InvalidCastException when the current HUD is of a type that does not
 * implement that interface.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Popups
{
	public class ToggleSidebarsignSubTask : AbstractSubTask
	{
		public ToggleSidebarsignSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override bool AtOnce() { return true; }

		public override IEnumerator Update() {
			WorldSwitcher worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			ISwitchSidebarSign switchSidebarSign = (ISwitchSidebarSign)worldSwitcher.CurrentHud;
			switchSidebarSign.EvalSidebarSign();
			yield return null;
		}
	}
}
