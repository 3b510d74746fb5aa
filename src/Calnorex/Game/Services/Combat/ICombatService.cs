/*
 * Mission combat keyed by mission code: preview the expected enemy army, set it up, start with the
 * user's army, and finish with the result, used spells and survivor, collected and hero-victim
 * unit ids. SetUpMission and FinishMission also take an operation context.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;

namespace Calnorex.Game.Services.Combat
{
    public interface ICombatService
    {
        EnemyArmy GetExpectedEnemyArmy(int missionCode);

        EnemyArmy SetUpMission(int missionCode, IOperationContext context);

        void StartMission(int missionCode, UserArmy army);

        void FinishMission(int missionCode, EnemyArmy enemyArmy, CombatResult result, Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> collectedUnitsIds, IList<int> heroVictimsUnitsIds, IOperationContext context);
    }
}
