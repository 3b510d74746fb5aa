/*
 * Collects enemy units by wave number and turns them into an EnemyArmy, giving each unit a
 * sequential id that starts at a configurable offset.
 */
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Models.Units;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Game.Models.Armies
{
    public class EnemyArmyBuilder
    {
        private const int DefaultOffset = 1000;
        private int randomChance;
        private int nextId;
        private SortedMultiDictionary<int, EnemyUnit> units = new SortedMultiDictionary<int, EnemyUnit>();

        public EnemyArmyBuilder(int randomChance, int idOffset = DefaultOffset)
        {
            this.randomChance = randomChance;
            // Ids run on across all waves: with the default 1000, three AddUnit calls give ids
            // 1000, 1001 and 1002, unique keys for EnemyArmy's id index.
            this.nextId = idOffset;
        }

        public void AddUnit(int wave, int code, int level, IList<int> equipments, CustomizationInfo customization, StockTradeValue chestReward, bool missionTarget)
        {
            units.Add(wave, new EnemyUnit(nextId++, code, level, equipments, customization, chestReward, missionTarget));
        }

        public EnemyArmy Build()
        {
            List<EnemyWave> waveList = new List<EnemyWave>();
            // One EnemyWave per wave key, holding every unit added under it; the builder keeps its
            // units, so a second Build repeats them.
            foreach (int i in units.Keys)
            {
                waveList.Add(new EnemyWave(units.Get(i)));
            }
            return new EnemyArmy(randomChance, waveList);
        }
    }
}
