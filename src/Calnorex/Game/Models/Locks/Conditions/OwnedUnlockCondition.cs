/*
 * Unlock condition named "owned" that holds an array of integer codes and a zone type; the array
 * is kept as the same object passed in, so later changes to it show through.
 */
using Calnorex.Commons.Models.Trades;
using UnityEngine;
using Calnorex.Game.Models.Maps;
using Calnorex.Commons.Models.Locks.Conditions;

namespace Calnorex.Game.Models.Locks.Conditions
{
    public class OwnedUnlockCondition : IUnlockCondition
    {

        public OwnedUnlockCondition(int[] codes, ZoneType zoneType)
        {
            this.Codes = codes;
            this.ZoneType = zoneType;
        }

	    public string Name { get { return "owned"; } }
        public int[] Codes{ get; private set; }
        public ZoneType ZoneType{ get; private set; }
    }
}
