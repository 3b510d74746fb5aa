/*
 * Holds one shop pack's code, name, cost item, reward items, lock state, and nullable hero-level
 * and territory requirements, all set through the constructor.
 */
namespace Calnorex.Game.Models.Shops {
	using System.Collections.Generic;
	
	using Calnorex.Commons.Facades.Items;
	
	public class ShopPack {
		public ShopPack(int code, string name, ItemInfo cost, IList<ItemInfo> rewards, bool locked, int? requiredHeroLevel, int? requiredTerritories) {
			this.Code = code;
			this.Name = name;
			this.Cost = cost;
			this.Rewards = rewards;
			
			this.Locked = locked;
			
			this.RequiredHeroLevel = requiredHeroLevel;
			this.RequiredTerritories = requiredTerritories;
		}
		
		public int Code { get; private set; }
		public string Name { get; private set; }

		public ItemInfo Cost { get; private set; }
		public IList<ItemInfo> Rewards { get; private set; }
		
		/// <summary>
		/// Locked alone has a public setter, so it can change after the pack is built.
		/// </summary>
		public bool Locked { get; set; }
		
		public int? RequiredHeroLevel { get; private set; }
		public int? RequiredTerritories { get; private set; }
	}
}
