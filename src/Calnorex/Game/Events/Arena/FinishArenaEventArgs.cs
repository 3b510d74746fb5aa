/*
 * Carries the result of an arena fight under the event name ARENA_FINISH_FIGHT. The constructor
 * stores the armies, survivor and collected id lists, spells and battle points. Derived figures
 * such as kills, size difference and losses are computed on each read, with a null army or list
 * counting as zero. The constructor then records four counters, using those derived values,
 * through AddCount.
 */
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Events.Arena
{
    public class FinishArenaEventArgs : BasicEventArgs
    {

        public override string Name
        {
            get { return "ARENA_FINISH_FIGHT"; }
        }

        public CombatResult Result { get; private set; }
        public UserArmy UserArmy { get; private set; }
        public EnemyArmy EnemyArmy { get; private set; }
        public IList<int> UserSurvivorUnitsIds { get; private set; }
        public IList<int> EnemySurvivorUnitsIds { get; private set; }
        public IList<int> CollectedUnitsIds { get; private set; }
        public Bag<int> UsedSpells { get; private set; }
        public bool Defense { get; private set; }
        public int BattlePoints { get; private set; }

        public IList<int> OwnUnits
        {
            // Null when no user army was given, unlike the count-based properties, which fall back
            // to 0.
            get { return UserArmy != null ? UserArmy.GetUnitsIds() : null; }
        }
        public IList<int> OwnUnitsLeft
        {
            get { return UserSurvivorUnitsIds; }
        }
        public IList<int> EnemyUnits
        {
            get { return EnemyArmy != null ? EnemyArmy.GetUnitsIds() : null; }
        }
        public IList<int> EnemyUnitsLeft
        {
            get { return EnemySurvivorUnitsIds; }
        }
        public int ChestsCollected
        {
            get { return CollectedUnitsIds == null ? 0 : CollectedUnitsIds.Count; }
        }
        public int SpellsUsed
        {
            // Reads the bag's total count, so two casts of one spell count as 2.
            get { return UsedSpells == null ? 0 : UsedSpells.TotalCount; }
        }
        public int UnitsDiff
        {
            // Compares starting sizes only. A user army of 10 against an enemy army of 12 gives
            // -2.
            get { return (UserArmy != null ? UserArmy.Size : 0) - (EnemyArmy != null ? EnemyArmy.Size : 0); }
        }
        public int UnitsKilled
        {
            // Enemy starting size minus enemy survivors: 12 enemies with 5 left gives 7.
            get { return (EnemyArmy != null ? EnemyArmy.Size : 0) - (EnemySurvivorUnitsIds != null ? EnemySurvivorUnitsIds.Count : 0); }
        }
            
        public bool HasLostUnits
        {
            // True when fewer user units survived than started; with a null army this is 0 > n, so
            // it stays false.
            get { return (UserArmy != null ? UserArmy.Size : 0) > (UserSurvivorUnitsIds != null ? UserSurvivorUnitsIds.Count : 0); }
        }
        public bool StartedWithLessUnits
        {
            get { return (UnitsDiff < 0); }
        }
        public bool Winner
        {
            get { return Result == CombatResult.WON; }
        }


        public FinishArenaEventArgs(UserArmy userArmy, EnemyArmy enemyArmy, CombatResult result, Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> collectedUnitsIds, bool defense, int battlePoints)
            :base(1)
        {
            UserArmy = userArmy;
            EnemyArmy = enemyArmy;
            Result = result;
            UsedSpells = usedSpells;
            UserSurvivorUnitsIds = userSurvivorUnitsIds;
            EnemySurvivorUnitsIds = enemySurvivorUnitsIds;
            CollectedUnitsIds = collectedUnitsIds;
            Defense = defense;
            BattlePoints = battlePoints;

            // Runs after every property is assigned, because UnitsKilled, SpellsUsed and
            // ChestsCollected read those values.
            AddCount("UNITS_KILLED", UnitsKilled);
            AddCount("UNITS", UserArmy == null ? 0 : UserArmy.Size);
            AddCount("SPELLS_USED", SpellsUsed);
            AddCount("CHESTS_COLLECTED", ChestsCollected);
        }
    }
}
