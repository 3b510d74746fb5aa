/*
 * Trade value named "randomUnit" that holds a set of tags and a weighted table of rarities;
 * callers pick a rarity by passing a weight below the total.
 */
namespace Calnorex.Game.Models.Trades {
	using System;
	using System.Collections.Generic;
	
	using Calnorex.Commons.Models.Trades;
	using Calnorex.Commons.Utils.Collections;
	
	using Calnorex.Game.Models.Capabilities.Rarities;
	
	public class RandomUnitTradeValue: TradeValue {
		RangeDictionary<int, RarityCategory> ranges = new RangeDictionary<int, RarityCategory>(true);
		
		/// <param name="rarities">List of rarities paired with weights, one weight per rarity.</param>
		public RandomUnitTradeValue(RarityCategory[] rarities, int[] weights, HashSet<string> tags) {
			this.Tags = tags;
			
			this.TotalWeight = 0;
			
			if (rarities.Length == 0)
				throw new ArgumentException("There must be at least one rarity");
			
			if (rarities.Length != weights.Length)
				throw new ArgumentException("There must be one and only one weight per rarity");
			
			// Each rarity is keyed by the sum of the weights before it, so weights 70, 25 and 5
			// give keys 0, 70 and 95 and a TotalWeight of 100.
			for (int cont = 0; cont < rarities.Length; cont++) {
				this.ranges.Add(this.TotalWeight, rarities[cont]);
				this.TotalWeight += weights[cont];
			}
		}
		
		public override string Name { get { return "randomUnit"; } }
		public HashSet<string> Tags { get; protected set; }
		public int TotalWeight { get; protected set; }
		
		public RarityCategory GetRarity(int weight) {
			// Only the upper bound is checked here; the weight must be less than TotalWeight.
			if (weight >= this.TotalWeight)
				throw new ArgumentOutOfRangeException("Rarity weight (" + weight + ") must be lower than total weight (" + this.TotalWeight + ")");
			
			return this.ranges.Get(weight);
		}
	}
}
