/*
 * Carries the outcome of a finished combat under the name FINISH_FIGHT: both armies, the result,
 * the spells used, the survivors on each side and the collected unit ids. The constructor stores
 * all of these and then registers four counts derived from them. The read-only properties compute
 * totals and comparisons from the stored data. In the counting properties, a null army, list or
 * bag counts as zero.
 */
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;

namespace Calnorex.Game.Events.Combat
{
    public class FinishMissionEventArgs : BasicEventArgs
    {
        public override string Name { get { return "FINISH_FIGHT"; } }

        public CombatResult Result { get; private set; }
        public UserArmy UserArmy { get; private set; }
        public EnemyArmy EnemyArmy { get; private set; }
        public IList<int> UserSurvivorUnitsIds { get; private set; }
        public IList<int> EnemySurvivorUnitsIds { get; private set; }
        public IList<int> CollectedUnitsIds { get; private set; }
        public Bag<int> UsedSpells { get; private set; }

        public FinishMissionEventArgs(UserArmy userArmy, EnemyArmy enemyArmy, CombatResult result,
            Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds,
            IList<int> collectedUnitsIds) 
            : base (1)
        {
            UserArmy = userArmy;
            EnemyArmy = enemyArmy;
            Result = result;
            UsedSpells = usedSpells;
            UserSurvivorUnitsIds = userSurvivorUnitsIds;
            EnemySurvivorUnitsIds = enemySurvivorUnitsIds;
            CollectedUnitsIds = collectedUnitsIds;

            // The properties must be assigned before these calls, because UnitsKilled, SpellsUsed
            // and ChestsCollected read them; a null user army counts as 0 units.
            AddCount("UNITS_KILLED", UnitsKilled);
            AddCount("UNITS", UserArmy == null ? 0 : UserArmy.Size);
            AddCount("SPELLS_USED", SpellsUsed);
            AddCount("CHESTS_COLLECTED", ChestsCollected);
        }

        public IList<int> OwnUnits 
        { 
            // Returns null when UserArmy is null, whereas the counting properties fall back to 0.
            get { return UserArmy?.GetUnitsIds(); }
        }

        public IList<int> OwnUnitsLeft 
        { 
            get { return UserSurvivorUnitsIds; }
        }

        public IList<int> EnemyUnits 
        { 
            get { return EnemyArmy?.GetUnitsIds(); }
        }

        public IList<int> EnemyUnitsLeft 
        { 
            get { return EnemySurvivorUnitsIds; }
        }

        public int ChestsCollected
        {
            // Counts the entries in CollectedUnitsIds; a null list gives 0.
            get { return CollectedUnitsIds == null ? 0 : CollectedUnitsIds.Count; }
        }

        public int SpellsUsed 
        {
            // Taken from the bag's TotalCount; a null bag gives 0.
            get { return UsedSpells == null ? 0 : UsedSpells.TotalCount; }
        }

        public int UnitsDiff 
        {
            // Positive when the user army started larger. For example, 8 user units against 10
            // enemies gives -2, which StartedWithLessUnits reports as true.
            get { return (UserArmy == null ? 0 : UserArmy.Size) - (EnemyArmy == null ? 0 : EnemyArmy.Size); }
        }

        public int UnitsKilled 
        {
            // Enemy army size minus enemy survivors. For example, 10 enemies with 3 survivors
            // gives 7. A null survivor list subtracts nothing, so every enemy counts as killed.
            get { return (EnemyArmy == null ?  0 : EnemyArmy.Size) - 
                            (EnemySurvivorUnitsIds == null ? 
                             0 : EnemySurvivorUnitsIds.Count); }
        }

        public bool HasLostUnits
        {
            // True when fewer user units survived than started. A null survivor list with a
            // non-empty army therefore counts as having lost units.
            get { return (UserArmy == null ? 0 : UserArmy.Size) > 
                         (UserSurvivorUnitsIds == null ? 
                             0 : UserSurvivorUnitsIds.Count); }
        }

        public bool StartedWithLessUnits
        {
            get { return UnitsDiff < 0; }
        }

        public bool Winner 
        {
            get { return Result == CombatResult.WON; }
        }
    }
}
