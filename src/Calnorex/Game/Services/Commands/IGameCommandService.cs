/*
 * Command layer over the game services: each command yields an OperationResult, returned directly
 * or, for Init, GetConfig, GetArenaOpponent and GetRanking, passed to a callback. Mission and
 * arena commands take the same arguments as ICombatService and IArenaService, except that where
 * the service takes an IOperationContext most commands take an OperationFlag array instead. Other
 * commands cover nickname, resource collection, equipment for units, hero and ship, hero
 * customization, daily bonuses, arena defense, ranking and summon balls.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Commands;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Combat;
using Calnorex.Game.Models.Combat.Events;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Services.Commands
{
    public interface IGameCommandService : ICommandService
    {
        void Init(bool force, Action<OperationResult> callback);

        OperationResult StartSession();

        OperationResult ResumeSession();

        void GetConfig(Action<OperationResult> callback);

        OperationResult SetNickname(string nickname);

        OperationResult CollectResource(int code);

        OperationResult SetUnitEquipments(int code, IEnumerable<int> equipments);

        OperationResult SetHeroEquipments(IEnumerable<int> codes);

        OperationResult SetShipEquipments(IEnumerable<int> codes, OperationFlag[] flags);

        OperationResult CustomizeHero(CustomizationInfo customization);

        OperationResult BuyMission(int missionCode);

        OperationResult SetUpMission(int missionCode, OperationFlag[] flags);

        OperationResult StartMission(int missionCode, UserArmy army);

        /// <summary>
        /// seed and combatEvents have no match in ICombatService.FinishMission; the other arguments
        /// line up with it, with flags in place of its context.
        /// </summary>
        OperationResult FinishMission(int missionCode, EnemyArmy enemyArmy, int seed, CombatResult result, Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> collectedUnitsIds, IList<int> heroVictimsUnitsIds, IList<ICombatEvent> combatEvents, OperationFlag[] flags);

        OperationResult ActivateDailyBonus(int day);

        OperationResult CollectDailyBonus(int day);

        OperationResult SetArenaDefense(UserArmy army);

        void GetArenaOpponent(long? userId, Action<OperationResult> callback);

        void GetRanking(int? tournamentId, int previousSeasons, Action<OperationResult> callback);

        OperationResult ChangeArenaOpponent(OperationFlag[] flags);

        OperationResult SetUpArena(ArenaPlayer opponent, OperationFlag[] flags);

        OperationResult StartArena(ArenaPlayer opponent, UserArmy army);

        /// <summary>
        /// Takes no OperationFlag array, unlike FinishMission; beyond IArenaService.FinishArena,
        /// less its context, it adds only combatEvents.
        /// </summary>
        OperationResult FinishArena(ArenaPlayer opponent, CombatResult result, bool useProtectionAmulet, Bag<int> usedSpells, IList<int> userSurvivorUnitsIds, IList<int> enemySurvivorUnitsIds, IList<int> heroVictimsUnitsIds, IList<ICombatEvent> combatEvents);

        OperationResult SelectSummonBalls();
    }
}
