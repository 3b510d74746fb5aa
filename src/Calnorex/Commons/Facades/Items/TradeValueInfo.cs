/*
 * Display records that pair a trade value with its name, type, icon name, atlas name and a
 * quantity. Each subclass accepts specific trade-value kinds, takes its quantity from the value,
 * and keeps one identifier for that kind.
 */
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;

namespace Calnorex.Commons.Facades.Items {
	public class ItemInfo {
		public ITradeValue tradeValue;
		public string name;
		public string iconName;
		public string atlasName;
		public string type;
		public int quantity;

		/// <summary>
		/// The parameter order puts type before iconName, so callers must pass name, type, iconName
		/// and atlasName in that order.
		/// </summary>
		public ItemInfo(ITradeValue tradeValue, string name, string type, string iconName, string atlasName, int quantity) {
			this.tradeValue = tradeValue;
			this.type = type;
			this.name = name;
			this.iconName = iconName;
			this.atlasName = atlasName;
			this.quantity = quantity;
		}
	}
	
	public class StatTradeValueInfo : ItemInfo {
		public IStatUnit stat;
		
		/// <summary>
		/// The quantity is the stat's Delta, and stat keeps the stat's Unit.
		/// </summary>
		public StatTradeValueInfo(UserStatTradeValue tradeValue, string name, string type, string iconName, string atlasName) : base(tradeValue, name, type, iconName, atlasName, tradeValue.Delta) {
			stat = tradeValue.Unit;
		}
	}

	public class ItemTradeValueInfo : ItemInfo {
		public int code;
		
		/// <summary>
		/// The stock, buyable-stock and depot overloads each take the value's Quantity as the
		/// quantity and its Code as the code.
		/// </summary>
		public ItemTradeValueInfo(StockTradeValue tradeValue, string name, string type, string iconName, string atlasName) : base(tradeValue, name, type, iconName, atlasName, tradeValue.Quantity) {
			code = tradeValue.Code;
		}
		
		public ItemTradeValueInfo(BuyableStockTradeValue tradeValue, string name, string type, string iconName, string atlasName) : base(tradeValue, name, type, iconName, atlasName, tradeValue.Quantity) {
			code = tradeValue.Code;
		}
		
		public ItemTradeValueInfo(DepotTradeValue tradeValue, string name, string type, string iconName, string atlasName) : base(tradeValue, name, type, iconName, atlasName, tradeValue.Quantity) {
			code = tradeValue.Code;
		}
	}
	
	public class UnlockTradeValueInfo : ItemInfo {
		public int lockId;
		
		/// <summary>
		/// An unlock always counts as a quantity of 1, and lockId comes from the value.
		/// </summary>
		public UnlockTradeValueInfo(UnlockTradeValue tradeValue, string name, string type, string iconName, string atlasName) : base(tradeValue, name, type, iconName, atlasName, 1) {
			lockId = tradeValue.LockId;
		}
	}
}
