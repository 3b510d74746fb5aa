/*
 * Daily bonus state by day: activated and collected flags, current grid and day, and Refresh.
 */
namespace Calnorex.Game.Services.DailyBonuses
{
    public interface IDailyBonusService
    {
        int GetCurrentGridId();
        int GetCurrentDay();
        bool IsActivated(int day);
        bool IsCollected(int day);
        void Activate(int day);
        void Collect(int day);
        void Refresh();
    }
}
