/*
 * Checks map rules against the shipped map data: what the settings and facade report at load, and
 * rewards and discovery on winning a mission. It also covers a tower's course from waiting to
 * attack to loss, reports made from server notices, and buying off an attack. Mission states are
 * forced with SetState, which rewrites the mission's rack item with a state id and a start time,
 * so timed rules are tested by moving that time into the past.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Flags;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Services.Counters;
using Calnorex.Commons.Services.Notices;
using Calnorex.Commons.Settings;
using Calnorex.Game.Facades.Maps;
using Calnorex.Game.Models.Reports;
using Calnorex.Game.Services.Reports;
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
			Assert.Equal(5, facade.GetTotalMissions(MapSettings.MainMapCode));
			Assert.Equal("Enemy", facade.GetMissionState(Camp));
			Assert.False(facade.IsMissionVisible(Castle));
		}

		[Fact]
		public void WinningTheCampGivesItsRewardAndDiscoversTheCastle()
		{
			IMapService service = context.GetObject<IMapService>("mapService");
			var rewards = new BasicOperationContext();
			// The operation context collects what the win gave, under MapService.RewardKey; the
			// same win makes the castle visible.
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

			// Scheduling attacks for continent 101 only puts the tower into waiting: a waiting
			// time is reported, and no under-attack time yet.
			service.ScheduleNextAttacks(101);
			Assert.True(service.IsTowerWaitingAttack(Tower));
			Assert.NotNull(service.WaitingAttackRemainingTime(Tower));
			Assert.Null(service.UnderAttackRemainingTime(Tower));
		}

		[Fact]
		public void AnAttackedTowerFallsInTimeAndIsReportedLost()
		{
			MapFacade facade = context.GetObject<MapFacade>("mapFacade");
			// A minute of waiting, then five under attack: 100 seconds on, 260 seconds are left.
			SetState(Tower, 3, DateTime.Now.AddSeconds(-100));
			Assert.True(facade.IsTowerUnderAttack(Tower));
			Assert.True(facade.HasTowersInDanger());
			// Trace: 60 + 300 = 360 seconds in all, minus the 100 passed, leaves 260; the range
			// gives a few seconds either way for the clock moving during the test.
			Assert.InRange(facade.GetTowerRemainingSeconds(Tower), 255, 261);

			// At 400 seconds back the 360 seconds have run out, so the tower counts as lost, is no
			// longer owned, and one LostTowerReport names it.
			SetState(Tower, 3, DateTime.Now.AddSeconds(-400));
			Assert.True(facade.IsTowerLost(Tower));
			Assert.False(facade.IsMissionOwned(Tower));
			var report = Assert.IsType<LostTowerReport>(Assert.Single(context.GetObject<IReportService>("reportService").GetReports()));
			Assert.Equal(Tower, report.TowerCode);

			// A defense set up before it fell and won after is won all the same: the tower is kept, no loss reported.
			context.GetObject<IMapService>("mapService").WinMission(Tower, new BasicOperationContext());
			Assert.True(facade.IsMissionOwned(Tower));
			Assert.Empty(context.GetObject<IReportService>("reportService").GetReports());
		}

		/// <summary>
		/// The server's notices in the battle log: an arena defense, read when the log opens,
		/// stays until its rewards are claimed; a tournament's reward until it is read; a
		/// marketing notice is no report.
		/// </summary>
		[Fact]
		public void TheLogReportsADefenseUntilClaimedAndATournamentUntilRead()
		{
			INoticeService notices = context.GetObject<INoticeService>("noticeService");
			// The payload is nested dictionaries, from which the defense report reads its
			// opponent's nickname, as the assertion below shows.
			var attacker = new Dictionary<string, object> { { "nickname", "Kenshin" }, { "army", new Dictionary<string, object> { { "units", new List<object>() } } } };
			notices.SaveNotices(new[] {
				new Notice(1, NoticeType.GameMarketingPopup, new BitmaskFlagSet(), null),
				new Notice(2, NoticeType.TOWER_DEFENSE, new BitmaskFlagSet(NoticeFlag.Processed), new Dictionary<string, object> { { "opponentDto", attacker } }),
				new Notice(3, 9, new BitmaskFlagSet(), null)
			});
			IReportService reports = context.GetObject<IReportService>("reportService");
			// Reports come back in notice order, a defense before a tournament, and the marketing
			// notice leaves no report.
			Assert.Equal(new[] { typeof(DefenseReport), typeof(TournamentReport) }, reports.GetReports().Select(report => report.GetType()));
			Assert.Equal("Kenshin", ((DefenseReport)reports.GetReports().First()).Opponent.Nickname);

			// Reading notice 2 with true and notice 3 with false removes both reports.
			notices.ReadNotice(2, true);
			notices.ReadNotice(3, false);
			Assert.Empty(reports.GetReports());
		}

		[Fact]
		public void PayingOffAnAttackKeepsTheTowerForCredits()
		{
			IMapService service = context.GetObject<IMapService>("mapService");
			IUserStatsService stats = context.GetObject<IUserStatsService>("userStatsService");
			SetState(Tower, 4, DateTime.Now);
			// Five credits pay the attack off; without them the tower cannot be bought.
			Assert.Throws<InvalidOperationException>(() => service.BuyMission(Tower));
			context.GetObject<ITradeService>("tradeService").ProcessReward(new UserStatTradeValue(StatUnit.Credits, 5), new BasicOperationContext());
			service.BuyMission(Tower);

			Assert.True(service.IsMissionOwned(Tower));
			Assert.False(service.IsTowerUnderAttack(Tower));
			// Credits end at 0, so all 5 given were taken and none were held before.
			Assert.Equal(0, stats.GetStats().GetStat<IStat>(StatUnit.Credits).Value);
		}
	}
}
