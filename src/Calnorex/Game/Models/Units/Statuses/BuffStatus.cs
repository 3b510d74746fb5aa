/*
 * Status subclass that, during initialization, runs the base setup and then the ApplyBuff hook,
 * which does nothing unless overridden.
 */
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Units.Skills;

namespace Calnorex.Game.Models.Units.Statuses
{
    public class BuffStatus : Status
    {
        protected override void OnInit()
        {
            base.OnInit();
            ApplyBuff();
        }

        protected virtual void ApplyBuff() { }
    }
}
