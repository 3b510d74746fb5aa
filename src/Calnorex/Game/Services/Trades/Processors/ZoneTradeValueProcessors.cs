/*
 * Shared path for rewards that reach whole zones: ProcessReward asks the subclass for the value's
 * zone codes and zone type, expands them through the map settings into mission definitions, and
 * calls the subclass's Apply once per mission code. The subclasses differ only in the value type
 * they read and in whether they discover or leave each mission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Trades.Processors;
using Calnorex.Commons.Settings;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Trades;
using Calnorex.Game.Services.Maps;
using Calnorex.Game.Settings.Maps;

namespace Calnorex.Game.Services.Trades.Processors
{
	/// <summary>
	/// A reward on zones of the maps: it acts on each mission of the missions, territories,
	/// continents (or islands) and sea routes of the codes given.
	/// </summary>
	public abstract class ZoneTradeValueProcessor : TradeValueProcessor
	{
		protected IMapService MapService { get; set; }

		/// <summary>
		/// The context and quantity are not used; the value comes back unchanged as the only
		/// result.
		/// </summary>
		public override IEnumerable<ITradeValue> ProcessReward (ITradeValue value, IOperationContext context, int quantity)
		{
			int[] codes;
			ZoneType zoneType;
			GetZones (value, out codes, out zoneType);
			// A mission reached through two overlapping codes gets Apply twice; nothing removes
			// repeats.
			foreach (MissionDefinition mission in GetMissions (codes, zoneType)) {
				Apply (mission.Code);
			}
			return new[] { value };
		}

		protected abstract void GetZones (ITradeValue value, out int[] codes, out ZoneType zoneType);

		protected abstract void Apply (int missionCode);

		private static IEnumerable<MissionDefinition> GetMissions (int[] codes, ZoneType zoneType)
		{
			MapSettings settings = SettingsModel.Instance.GetSettings<MapSettings> ();
			// Any zone type not named here is taken as continent codes, expanded to territories
			// and then to their missions.
			switch (zoneType) {
			case ZoneType.MISSION:
				// The lookups are lazy: each runs only when the loop in ProcessReward reaches it.
				return codes.Select (code => settings.GetMission (code));
			case ZoneType.TERRITORY:
				return codes.SelectMany (code => settings.GetTerritory (code).GetMissions ());
			case ZoneType.SEA_ROUTE:
				return codes.SelectMany (code => settings.GetSeaRoute (code).GetMissions ());
			default:
				return codes.SelectMany (code => settings.GetContinent (code).GetTerritories ()).SelectMany (territory => territory.GetMissions ());
			}
		}
	}

	/// <summary>
	/// Discovering zones brings their missions into view.
	/// </summary>
	public class DiscoverTradeValueProcessor : ZoneTradeValueProcessor
	{
		public override Type TradeValueType
		{
			get { return typeof(DiscoverTradeValue); }
		}

		protected override void GetZones (ITradeValue value, out int[] codes, out ZoneType zoneType)
		{
			// The cast holds for values of the type TradeValueType names; any other type throws
			// InvalidCastException.
			codes = ((DiscoverTradeValue)value).Codes;
			zoneType = ((DiscoverTradeValue)value).ZoneType;
		}

		protected override void Apply (int missionCode)
		{
			MapService.DiscoverMission (missionCode);
		}
	}

	/// <summary>
	/// Leaving zones takes their missions out of view.
	/// </summary>
	public class LeaveTradeValueProcessor : ZoneTradeValueProcessor
	{
		public override Type TradeValueType
		{
			get { return typeof(LeaveTradeValue); }
		}

		protected override void GetZones (ITradeValue value, out int[] codes, out ZoneType zoneType)
		{
			codes = ((LeaveTradeValue)value).Codes;
			zoneType = ((LeaveTradeValue)value).ZoneType;
		}

		protected override void Apply (int missionCode)
		{
			MapService.LeaveMission (missionCode);
		}
	}
}
