/*
 * Carries whether a mission set-up succeeded and the enemy army involved. The data comes either
 * from a backend operation result, whose "enemyArmy" entry supplies the army, or from a can-do
 * check with the army passed directly.
 */
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades.Results;
using Calnorex.Game.Models.Armies;

namespace Calnorex.Game.Facades.Results
{
    public class SetUpMissionResult
    {
        public bool Success { get; private set; }
        public EnemyArmy EnemyArmy { get; private set; }

        public SetUpMissionResult(OperationResult result)
        {
            this.Success = result.Success;
            this.EnemyArmy = result.Get<EnemyArmy>("enemyArmy");
        }

        public SetUpMissionResult(ICanDoItResult canSetUpResult, EnemyArmy enemyArmy)
        {
            this.Success = canSetUpResult.Success;
            this.EnemyArmy = enemyArmy;
        }
    }
}
