using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Services.Locks.Checkers;
using Calnorex.Commons.Services.Tutorials;
using Calnorex.Game.Models.Locks.Conditions;

namespace Calnorex.Game.Services.Locks.Checkers
{
	/// <summary>
	/// Met by the event of the lock's context (TutorialService.EventKey) when it is of the
	/// condition's type and, if the condition names a target, for that target (or one whose id
	/// holds it, with TargetIdSubstring).
	/// </summary>
	public class BasicEventUnlockConditionChecker : UnlockConditionChecker<BasicEventUnlockCondition>
	{
		protected override bool CheckCondition (BasicEventUnlockCondition condition, IOperationContext context)
		{
			BasicEventArgs args = context.Get (TutorialService.EventKey) as BasicEventArgs;
			if (args == null || !condition.EventType.IsInstanceOfType (args)) {
				return false;
			}
			if (condition.TargetId == null) {
				return true;
			}
			if (args.TargetId == null) {
				return false;
			}
			string target = Convert.ToString (args.TargetId);
			string wanted = Convert.ToString (condition.TargetId);
			return condition.TargetIdSubstring ? target.Contains (wanted) : target == wanted;
		}
	}
}
