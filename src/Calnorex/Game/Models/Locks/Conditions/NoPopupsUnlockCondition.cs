/*
 * Data-free unlock condition identified by the Name "noPopups".
 */
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Game.Models.Locks.Conditions
{
    public class NoPopupsUnlockCondition : IUnlockCondition
    {

        public NoPopupsUnlockCondition()
        {
        }

        public string Name { get { return "noPopups"; } }
    }
}
