using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Services.Maps;
using Calnorex.Game.Settings.Maps;
using Xunit;

namespace AssemblyCSharp.Tests.Map
{
	public class MapRulesTests : MapTest
	{
		[Fact]
		public void TheShippedMapLoadsWithItsMissionsAsItems()
		{
			MapSettings map = SettingsModel.Instance.GetSettings<MapSettings>();
			// The castle, a broad main mission, makes its territory the continent's main one.
			Assert.Equal(1002, map.GetContinent(101).MainTerritory.Code);
			Assert.Equal(Tower, map.GetTerritory(1001).MainMission.Code);
			Assert.Equal(201, map.GetMission(ShipMission).SeaRoute.Code);

			MapFacade facade = context.GetObject<MapFacade>("mapFacade");
			Assert.Equal(2, facade.GetMainMapTotalTerritories());
			Assert.Equal(4, facade.GetTotalMissions(MapSettings.MainMapCode));
			Assert.Equal("Enemy", facade.GetMissionState(Camp));
			Assert.False(facade.IsMissionVisible(Castle));
		}

		[Fact]
		public void WinningTheCampGivesItsRewardAndDiscoversTheCastle()
		{
			IMapService service = context.GetObject<IMapService>("mapService");
			var rewards = new BasicOperationContext();
			service.WinMission(Camp, rewards);

			Assert.True(service.IsMissionOwned(Camp));
			Assert.NotEmpty(rewards.Get<System.Collections.Generic.IEnumerable<Calnorex.Commons.Models.Trades.ITradeValue>>(MapService.RewardKey));
			Assert.True(context.GetObject<MapFacade>("mapFacade").IsMissionVisible(Castle));
		}

		[Fact]
		public void ATowerWonIsAttackedAndFallsWhenNobodyDefendsIt()
		{
			IMapService service = context.GetObject<IMapService>("mapService");
			service.WinMission(Tower, new BasicOperationContext());
			Assert.Equal(1, context.GetObject<ICounterService>("counterService").GetValue(MapFacade.ConqueredTerritoriesCounter));

			service.ScheduleNextAttacks(101);
			Assert.True(service.IsTowerWaitingAttack(Tower));
			Assert.NotNull(service.WaitingAttackRemainingTime(Tower));
			Assert.Null(service.UnderAttackRemainingTime(Tower));
		}
	}
}
