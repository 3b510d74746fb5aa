/*
 * Declares the callback type that receives an AbstractCondition.
 */
using Calnorex.Commons.Injection;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition
{
    public delegate void ChangingDelegate(AbstractCondition condition);
}
