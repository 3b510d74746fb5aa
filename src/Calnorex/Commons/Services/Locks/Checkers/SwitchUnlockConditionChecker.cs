using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Services.Switches;

namespace Calnorex.Commons.Services.Locks.Checkers
{
	/// <summary>
	/// Met when the switch is as the condition wants it, on or off.
	/// </summary>
	public class SwitchUnlockConditionChecker : UnlockConditionChecker<SwitchUnlockCondition>
	{
		protected ISwitchService SwitchService { get; set; }

		protected override bool CheckCondition (SwitchUnlockCondition condition, IOperationContext context)
		{
			return SwitchService.IsEnabled (condition.SwitchName) == condition.Enabled;
		}
	}
}
