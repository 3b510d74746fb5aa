/*
 * Event named FIT_UP_UNIT that pairs a unit code with the ids of the equipment applied to it; both
 * values are fixed at construction.
 */
using System.Collections.Generic;
using Calnorex.Commons.Events;

namespace Calnorex.Game.Events.Units
{
    public class EquipUnitEventArgs : BasicEventArgs
    {
        public EquipUnitEventArgs(int unitCode, IEnumerable<int> equipment)
        {
            UnitCode = unitCode;
            Equipment = equipment;
        }

        public override string Name { get { return "FIT_UP_UNIT"; } }

        public int UnitCode { get; private set; }
        public IEnumerable<int> Equipment { get; private set; }
    }
}
