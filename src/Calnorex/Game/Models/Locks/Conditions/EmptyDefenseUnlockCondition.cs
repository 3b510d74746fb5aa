/*
 * Unlock condition with no data of its own, identified only by the Name "emptyDefense".
 */
using Calnorex.Commons.Models.Trades;
using UnityEngine;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Game.Models.Locks.Conditions
{
    public class EmptyDefenseUnlockCondition : IUnlockCondition
    {
	    
        public EmptyDefenseUnlockCondition()
        {
        }
	    
	    public string Name { get { return "emptyDefense"; } }
    }
}
