/*
 * Derives metadata and a power number for either a UserArmy or an EnemyArmy through paired
 * overloads, and a reward bonus for UserArmy only.
 */
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Services.Armies
{
    public interface IArmyService
    {
        ArmyMetadata GetArmyMetadata(UserArmy army);

        ArmyMetadata GetArmyMetadata(EnemyArmy army);

        int GetArmyPower(UserArmy army);

        int GetArmyPower(EnemyArmy army);

        RewardBonusDefinition GetRewardBonus(UserArmy army);
    }
}
