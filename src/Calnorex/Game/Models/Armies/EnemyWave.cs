using System.Collections.Generic;
using System.Linq;

namespace Calnorex.Game.Models.Armies
{
    /// <summary>
    /// The units of an enemy army that enter the combat together.
    /// </summary>
    public class EnemyWave
    {
        /// <summary>Gets the units of this wave, in their order.</summary>
        public IList<EnemyUnit> Units { get; private set; }

        public EnemyWave(IList<EnemyUnit> units)
        {
            Units = units;
        }

        /// <summary>
        /// Copy this wave.
        /// </summary>
        /// <returns>The deep copy of this wave.</returns>
        public EnemyWave Clone()
        {
            return new EnemyWave(Units.Select(unit => unit.Clone()).ToList());
        }
    }
}
