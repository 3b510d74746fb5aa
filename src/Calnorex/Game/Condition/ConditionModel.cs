using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Conditions.Definitions;
using Calnorex.Commons.Models.Conditions;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition
{
    /// <summary>
    /// Callback that receives the condition that is changing.
    /// </summary>
    public delegate void ChangingDelegate(AbstractCondition condition);
}
