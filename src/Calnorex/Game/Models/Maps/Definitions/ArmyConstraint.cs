/*
 * Groups an AI constraint with the per-unit constraints of an army, and derives the number of
 * waves from the units' wave indexes.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Models.Maps.Definitions
{
    public class ArmyConstraint
    {
        public ArmyConstraint(AIConstraint aiConstraint, List<UnitConstraint> unitsContraints)
        {
            this.AIConstraint = aiConstraint;
            this.UnitsContraints = unitsContraints;
        }
        
        public AIConstraint AIConstraint { get; private set; }
        public IList<UnitConstraint> UnitsContraints { get; private set; }

        public int GetWavesCount()
        {
            int wavesCount = 0;
            foreach (UnitConstraint unit in this.UnitsContraints)
            {
                if (unit.Wave > wavesCount)
                    wavesCount = unit.Wave;
            }
            // Waves are zero-based, so the count is the highest index plus one: waves 0, 2 and 1
            // give 3, and an empty list gives 1.
            return wavesCount + 1;
        }
    }
}
