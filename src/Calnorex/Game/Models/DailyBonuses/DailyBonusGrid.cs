/*
 * Mutable state of a daily bonus grid: two ids, a flags string, and iteration and session
 * counters, all freely settable.
 */
namespace Calnorex.Game.Models.DailyBonuses
{

    public class DailyBonusGrid
    {

        public DailyBonusGrid()
        {
        }

        public int Id { get; set; }
        public int NextId { get; set; }
        public string Flags { get; set; }
        public int Iteration { get; set; }
        public int SessionCount { get; set; }

    }
}
