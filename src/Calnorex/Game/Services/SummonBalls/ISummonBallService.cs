/*
 * Summon ball state: enabled flag, holder item, pending-selection check, a selection call, ball
 * codes as ints and a nullable remaining time.
 */
using System;
using Calnorex.Commons.Models.Items;
using System.Collections.Generic;

namespace Calnorex.Game.Services.SummonBalls
{
    public interface ISummonBallService
    {
        bool IsEnabled();

        Item GetHolderItem();

        bool IsPendingSelection();

        void SelectSummonBalls();

        IEnumerable<int> GetSummonBalls();

        TimeSpan? GetRemainingTime();
    }
}
