/*
 * Keeps a grid id with an ordered list of daily bonus definitions, indexed by zero-based day. The
 * list is the caller's own object and GetDailyBonuses returns it as is, so outside changes show up
 * in Size and in lookups.
 */
using System;
using System.Collections.Generic;

namespace Calnorex.Game.Models.DailyBonuses.Definitions
{

    public class DailyBonusGridDefinition
    {

        private List<DailyBonusDefinition> dailyBonuses;

        public DailyBonusGridDefinition(int id, List<DailyBonusDefinition> dailyBonuses)
        {
            this.Id = id;
            this.dailyBonuses = dailyBonuses;
        }

        public int Id { get; private set; }

        public int Size
        {
            get { return this.dailyBonuses.Count; }
        }

        public void Add(DailyBonusDefinition dailyBonus)
        {
            this.dailyBonuses.Add(dailyBonus);
        }

        public List<DailyBonusDefinition> GetDailyBonuses()
        {
            return this.dailyBonuses;
        }

        public DailyBonusDefinition GetDailyBonus(int day)
        {
            // With seven bonuses, days 0 to 6 resolve, while day 7 or -1 throws
            // IndexOutOfRangeException naming the day and the grid.
            if (day < 0 || day >= this.dailyBonuses.Count)
                throw new IndexOutOfRangeException("No daily bonus for day " + day + " in grid " + this.Id);
            return this.dailyBonuses[day];
        }

    }

}
