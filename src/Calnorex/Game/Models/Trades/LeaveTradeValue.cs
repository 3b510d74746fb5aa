/*
 * Trade value named "leave" that carries an array of codes and a zone type, both set by the
 * constructor.
 */
namespace Calnorex.Game.Models.Trades {
	using Calnorex.Game.Models.Maps;
	using Calnorex.Commons.Models.Trades;
	
	public class LeaveTradeValue: TradeValue {
		public LeaveTradeValue(int[] codes, ZoneType zoneType) {
			this.Codes = codes;
			this.ZoneType = zoneType;
		}
		
		public override string Name { get { return "leave"; } }
		public int[] Codes { get; protected set; }
		public ZoneType ZoneType { get; protected set; }
	}
}
