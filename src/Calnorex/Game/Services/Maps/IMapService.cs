/*
 * Map progress by item code: ownership checks for continents, sea routes, territories and
 * missions, a blocked check, and tower states with nullable remaining times for waiting,
 * under-attack and hidden phases. Mission actions cover discovering, leaving, fighting, buying,
 * winning, losing and scheduling next attacks; FightMission and WinMission also take an operation
 * context.
 */
using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Game.Services.Maps
{
    public interface IMapService
    {
        Item GetMissionItem(int code);

        bool IsContinentOwned(int code);

        bool IsSeaRouteOwned(int code);

        bool IsTerritoryOwned(int code);

        bool IsMissionOwned(int code);

        bool IsMissionBlocked(int code);

        bool IsTowerWaitingAttack(int code);

        bool IsTowerUnderAttack(int code);

        bool IsTowerLost(int code);

        TimeSpan? WaitingAttackRemainingTime(int code);

        TimeSpan? UnderAttackRemainingTime(int code);

        TimeSpan? HiddenRemainingTime(int code);

        void DiscoverMission(int code);

        void LeaveMission(int code);

        void FightMission(int code, IOperationContext context);

        void BuyMission(int code);

        void WinMission(int code, IOperationContext context);

        void LoseMission(int code);

        void ScheduleNextAttacks(int code);
    }
}
