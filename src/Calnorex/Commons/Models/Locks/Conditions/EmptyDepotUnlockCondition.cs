/*
 * Unlock condition that holds no data beyond its fixed name "emptyDepot".
 */
namespace Calnorex.Commons.Models.Locks.Conditions
{
    public class EmptyDepotUnlockCondition : IUnlockCondition
    {
        public EmptyDepotUnlockCondition() { }

        public string Name
        {
            get { return "emptyDepot"; }
        }
    }
}
