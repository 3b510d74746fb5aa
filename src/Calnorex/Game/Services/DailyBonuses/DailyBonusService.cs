/*
 * Tracks a user's daily bonus grid as a string with one flag character per day, moving a day from
 * 'I' to 'A' and then to 'C'. Refresh works out the current day from the number of local days
 * since the account was created. It starts a new grid each time that count moves into a new
 * iteration, and it marks the current day as 'A'. Activate moves an 'I' day to 'A' and charges
 * that day's cost, while Collect moves an 'A' day to 'C' and grants its reward. Every change is
 * written back through UserInfoService.SetDailyBonusGrid.
 */
using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Services.Users;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils;
using Calnorex.Game.Models.DailyBonuses;
using Calnorex.Game.Models.DailyBonuses.Definitions;
using Calnorex.Game.Services.Users;
using Calnorex.Game.Settings.DailyBonuses;

namespace Calnorex.Game.Services.DailyBonuses
{
    public class DailyBonusService : IDailyBonusService
    {
        /// <summary>
        /// Nothing in this class assigns these, so they must be set before any method runs.
        /// </summary>
        IUserService UserService { get; set; }
        IUserInfoService UserInfoService { get; set; }
        ITradeService TradeService { get; set; }
        
        public int GetCurrentGridId()
        {
            // Get current grid
            var dailyBonusGrid = UserInfoService.GetDailyBonusGrid();

            return dailyBonusGrid.Id;
        }

        private int GetDaysSinceCreation()
        {
            var user = UserService.GetUser();

            var at = DateTimeHelper.ExecutionTime();
            // The creation time is cut to local midnight, so span.Days counts calendar days. For
            // example, an account created at 10:00 on one day, checked at 09:00 the next day,
            // gives 1 day 9 hours, so Days is 1.
            var span = (at.ToLocalTime() - user.CreatedOn.ToLocalTime().Date);
            return span.Days;
        }

        public int GetCurrentDay()
        {
            var settings = SettingsModel.Instance.GetSettings<DailyBonusSettings>();
            var gridDefinition = settings.GetDefinition(GetCurrentGridId());
            
            // For example, 17 days with a grid size of 7 gives day 3.
            return GetDaysSinceCreation() % gridDefinition.Size;
        }
        
        public bool IsActivated(int day)
        {
            var dailyBonusGrid = UserInfoService.GetDailyBonusGrid();
            
            var flags = dailyBonusGrid.Flags;
            // Both 'A' and 'C' count as activated; null flags, or a day beyond the string, give
            // false.
            return flags != null && day < flags.Length && flags[day] != 'I';
        }

        public bool IsCollected(int day)
        {
            var dailyBonusGrid = UserInfoService.GetDailyBonusGrid();

            var flags = dailyBonusGrid.Flags;
            // Only 'C' counts; null flags, or a day beyond the string, give false.
            return flags != null && day < flags.Length && flags[day] == 'C';
        }

        public void Activate(int day)
        {
            var grid = UserInfoService.GetDailyBonusGrid();

            var settings = SettingsModel.Instance.GetSettings<DailyBonusSettings>();
            var gridDefinition = settings.GetDefinition(grid.Id);

            // After normalizing, the string length equals the grid size, so any day from 0 to
            // size-1 can be indexed; a larger day throws IndexOutOfRangeException.
            grid.Flags = NormalizeFlags(grid.Flags, gridDefinition.Size);
            
            if (grid.Flags[day] == 'I')
            {
                grid.Flags = ChangeFlag(grid.Flags, day, 'A');
                var definition = gridDefinition.GetDailyBonus(day);
                // The flag is changed before ProcessCost, but the grid is saved only if
                // ProcessCost returns without throwing.
                TradeService.ProcessCost(definition.Cost, new BasicOperationContext());
            }
            else
            {
                // This is thrown for both 'A' and 'C' days, and the grid is not saved.
                throw new Exception("Day " + day + " is already activated");
            }

            UserInfoService.SetDailyBonusGrid(grid);
        }

        public void Collect(int day)
        {
            var grid = UserInfoService.GetDailyBonusGrid();

            var settings = SettingsModel.Instance.GetSettings<DailyBonusSettings>();
            var gridDefinition = settings.GetDefinition(grid.Id);

            grid.Flags = NormalizeFlags(grid.Flags, gridDefinition.Size);

            if (grid.Flags[day] == 'A')
            {
                grid.Flags = ChangeFlag(grid.Flags, day, 'C');
                var definition = gridDefinition.GetDailyBonus(day);
                // The grid is saved only if ProcessReward returns without throwing.
                TradeService.ProcessReward(definition.Reward, new BasicOperationContext());
            }
            else
            {
                // This is thrown for both 'I' and 'C' days.
                throw new Exception("Day " + day + " is not activated");
            }

            UserInfoService.SetDailyBonusGrid(grid);
        }

        public void Refresh()
        {
            var dailyBonusGrid = UserInfoService.GetDailyBonusGrid();

            var settings = SettingsModel.Instance.GetSettings<DailyBonusSettings>();
            var gridDefinition = settings.GetDefinition(dailyBonusGrid.Id);

            var days = GetDaysSinceCreation();
            // For example, 17 days with size 7 gives iteration 2 and day 3.
            var iteration = days / gridDefinition.Size;
            var day = days % gridDefinition.Size;

            // On a new iteration, the flags are cleared and Id moves to NextId. The size used here
            // still comes from the definition for the previous Id, which was read above.
            if (dailyBonusGrid.Iteration != iteration)
            {
                dailyBonusGrid.Flags = null;
                dailyBonusGrid.Id = dailyBonusGrid.NextId;
                dailyBonusGrid.Iteration = iteration;
            }

            dailyBonusGrid.Flags = NormalizeFlags(dailyBonusGrid.Flags, gridDefinition.Size);
            
            // Today becomes 'A' without calling TradeService. SessionCount rises only on the first
            // refresh of that day, because later refreshes find 'A' already set.
            if (dailyBonusGrid.Flags[day] == 'I')
            {
				dailyBonusGrid.Flags = ChangeFlag(dailyBonusGrid.Flags, day, 'A');
				dailyBonusGrid.SessionCount += 1;
            }

            UserInfoService.SetDailyBonusGrid(dailyBonusGrid);
        }

        private string ChangeFlag(string flags, int day, char flag)
        {
            // Strings are immutable, so the change is made on a char array and a new string is
            // built from it.
            var newFlags = flags.ToCharArray();
            newFlags[day] = flag;
            return new string(newFlags);
        }

        /// <summary>
        /// Forces the flags to exactly size characters. Null becomes size copies of 'I', a short
        /// string is padded with 'I', and a long one is cut; for example, "AC" with size 4 becomes
        /// "ACII".
        /// </summary>
        private string NormalizeFlags(string flags, int size)
        {
            if (flags == null)
            {
                return new string('I', size);
            }
            
            if (flags.Length < size)
            {
                return flags.PadRight(size, 'I');
            }
            
            if (flags.Length > size)
            {
                return flags.Substring(0, size);
            }

            return flags;
        }
    }
}
