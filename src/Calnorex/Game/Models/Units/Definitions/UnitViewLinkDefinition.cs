/*
 * Describes how a unit's view is linked to other units. It holds the set of linked unit codes,
 * whether this unit is the main one, and the task names used when it is hit and when it is hit
 * fatally.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class UnitViewLinkDefinition
    {
        public UnitViewLinkDefinition(HashSet<int> linkedUnits,bool main, string getHitTask, string getHitDeadTask)
        {
            // The set is kept by reference, so later changes made through it are visible here.
            LinkedUnits = linkedUnits;
            Main = main;
            GetHitTask = getHitTask;
            GetHitDeadTask = getHitDeadTask;
        }

        public HashSet<int> LinkedUnits { get; private set; }

        public bool Main { get; private set; }

        public string GetHitTask { get; private set; }

        public string GetHitDeadTask { get; private set; }

    }
}
