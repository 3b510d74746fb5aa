/*
 * Carries the outcome of a finished combat: both armies, the result, spell counts and the lists of
 * survivor and collected unit ids. It also derives statistics from these values. A missing army or
 * list counts as zero, except OwnUnits and EnemyUnits, which return null. The constructor records
 * four named counters after every property is assigned.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;

namespace Calnorex.Game.Events.Combat
{	
	public class FinishCombatEventArgs : BasicEventArgs
	{
        public FinishCombatEventArgs(UserArmy userArmy, EnemyArmy enemyArmy, CombatResult result, int usedSpells, int boughtSpells,
                                     IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> collectedUnitsIds) : base(1)
        {
            UserArmy = userArmy;
			EnemyArmy = enemyArmy;
			Result = result;
			UsedSpells = usedSpells;
			BoughtSpells = boughtSpells;
			UserSurvivorUnitsIds = userSurvivorUnitsIds;
			EnemySurvivorUnitsIds = enemySurvivorUnitsIds;
			CollectedUnitsIds = collectedUnitsIds;

			// These counters must come after the assignments above, because UnitsKilled,
			// SpellsUsed and ChestsCollected read the properties that were just set.
			AddCount("UNITS_KILLED", UnitsKilled);
			AddCount("UNITS", UserArmy == null ? 0 : UserArmy.Size);
			AddCount("SPELLS_USED", SpellsUsed);
			AddCount("CHESTS_COLLECTED", ChestsCollected);
        }

        public override string Name
        {
            get { return "FINISH_FIGHT"; }
        }

        public CombatResult Result { get; private set; }
        public UserArmy UserArmy { get; private set; }
        public EnemyArmy EnemyArmy { get; private set; }
        public IList<int> UserSurvivorUnitsIds { get; private set; }
        public IList<int> EnemySurvivorUnitsIds { get; private set; }
        public IList<int> CollectedUnitsIds { get; private set; }

        public int UsedSpells { get; private set; }
        public int BoughtSpells { get; private set; }

        public IList<int> OwnUnits { get { return UserArmy != null ? UserArmy.GetUnitsIds() : null; } }
        public IList<int> OwnUnitsLeft { get { return UserSurvivorUnitsIds; } }
        public IList<int> EnemyUnits { get { return EnemyArmy != null ? EnemyArmy.GetUnitsIds() : null; } }
        public IList<int> EnemyUnitsLeft { get { return EnemySurvivorUnitsIds; } }
        public int ChestsCollected { get { return CollectedUnitsIds == null ? 0 : CollectedUnitsIds.Count; } }
        /// <summary>
        /// Bought spells count as used. For example, 2 used plus 1 bought gives 3.
        /// </summary>
        public int SpellsUsed { get { return UsedSpells + BoughtSpells; } }

        /// <summary>
        /// The value is negative when the user started with the smaller army, which is what
        /// StartedWithLessUnits checks.
        /// </summary>
        public int UnitsDiff { get { return (UserArmy == null ? 0 : UserArmy.Size) - (EnemyArmy == null ? 0 : EnemyArmy.Size); } }
        /// <summary>
        /// For example, an enemy army of size 5 with 2 surviving enemy ids gives 3 killed.
        /// </summary>
        public int UnitsKilled { get { return (EnemyArmy == null ? 0 : EnemyArmy.Size) - (EnemySurvivorUnitsIds == null ? 0 : EnemySurvivorUnitsIds.Count); } }
		/// <summary>
		/// True only when fewer user survivor ids remain than the user army's starting size.
		/// </summary>
		public bool HasLostUnits { get { return (UserArmy == null ? 0 : UserArmy.Size) > (UserSurvivorUnitsIds == null ? 0 : UserSurvivorUnitsIds.Count); } }
		public bool StartedWithLessUnits { get { return UnitsDiff < 0; } }
		public bool Winner { get { return Result == CombatResult.WON; } }
	}
}
