/*
 * Trade value named "discover" that carries an array of codes and a zone type, both set by the
 * constructor.
 */
namespace Calnorex.Game.Models.Trades {
	using Calnorex.Commons.Models.Trades;
	using Calnorex.Game.Models.Maps;
	
	public class DiscoverTradeValue: TradeValue {
		public DiscoverTradeValue(int[] codes, ZoneType zoneType) {
			this.Codes = codes;
			this.ZoneType = zoneType;
		}
		
		public override string Name { get { return "discover"; } }
		public int[] Codes { get; protected set; }
		public ZoneType ZoneType { get; protected set; }
	}
}
