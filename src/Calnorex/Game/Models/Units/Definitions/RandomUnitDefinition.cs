/*
 * Picks a unit definition by weight. Each unit is stored under the running total of the weights
 * added before it, and TotalWeight then grows by that unit's own weight.
 */
using System;
using System.Collections.Generic;

using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Models.Units.Definitions
{
    public class RandomUnitDefinition
    {
        public int TotalWeight { get; private set; }

        private RangeDictionary<int, WeightedUnitDefinition> weightedUnits = new RangeDictionary<int, WeightedUnitDefinition>(true);

        public RandomUnitDefinition()
        {
            TotalWeight = 0;
        }

        public void AddWeightedUnit(WeightedUnitDefinition weightedUnit)
        {
            // With weights 3 then 5, the keys are 0 and 3 and TotalWeight ends at 8.
            weightedUnits.Add(TotalWeight, weightedUnit);
            TotalWeight += weightedUnit.Weight;
        }

        public IEnumerable<WeightedUnitDefinition> GetWeightedUnits()
        {
            return weightedUnits.Values;
        }

        public WeightedUnitDefinition GetWeightedUnit(int weight)
        {
            // Weights equal to or above TotalWeight are rejected, so with no units added every
            // call throws.
            if (weight >= TotalWeight)
            {
                throw new ArgumentOutOfRangeException("Unit weight (" + weight + ") must be lower than total weight (" + TotalWeight + ")");
            }

            return weightedUnits.Get(weight);
        }
    }
}
