/*
 * Exercises the trade rules over a small economy. It covers how a stock reward is stored under
 * each strategy, which result type FindRequirements picks for a shortfall, and how the bribe flag
 * turns missing stock into a credit cost. It also checks how stat changes become earn, spend and
 * level-up events on UpdateStats, and how leveled stat definitions carry levels past their last
 * entry. Each test first calls World with its own two numbers and reads services from the shared
 * context by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daos.Stats;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stats;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Stats;
using Calnorex.Commons.Services.Trades;
using Calnorex.Game.Facades.Commands;
using Xunit;

namespace AssemblyCSharp.Tests.Economy
{
	public class TradeRulesTests : EconomyTest
	{
		/// <summary>
		/// Looked up by id on every use rather than kept in a field.
		/// </summary>
		private ITradeService Trades
		{
			get { return context.GetObject<ITradeService>("tradeService"); }
		}

		[Fact]
		public void AStockRewardGoesIntoItsStorageExactlyAsMuchAsFitsOrPastTheLimit()
		{
			World(0, 90);
			var operation = new BasicOperationContext();

			// Exactly: twenty do not fit in the granary's hundred.
			Assert.Throws<InvalidOperationException>(() => Trades.ProcessReward(new StockTradeValue(Rice, 20, StockStrategy.Exact), operation));
			Assert.Equal(90, RiceInStock);

			StockTradeValue given = (StockTradeValue)Trades.ProcessReward(new StockTradeValue(Rice, 20, StockStrategy.Saturation), operation).Single();
			Assert.Equal(10, given.Quantity);
			Assert.Equal(100, RiceInStock);

			Trades.ProcessReward(new StockTradeValue(Rice, 20, StockStrategy.Overflow), operation);
			Assert.Equal(120, RiceInStock);
		}

		[Fact]
		public void WhatIsShortOfACostIsTheStockTheStatsOrBoth()
		{
			World(1, 10);
			GameCommandFacade commands = context.GetObject<GameCommandFacade>("commandFacade");
			var stock = new StockTradeValue(Rice, 30, StockStrategy.Exact);
			var gems = new UserStatTradeValue(StatUnit.Credits, 5);
			var both = new MultipleTradeValue();
			both.AddValue(stock);
			both.AddValue(gems);

			// Each cost alone gets a result naming what is short. 30 rice against 10 in stock
			// leaves 20; 5 credits leave 4, so one credit is on hand. Both costs together get the
			// combined result, with one entry in each list.
			Assert.Equal(20, Assert.Single(Assert.IsType<InsufficientStockResult>(commands.FindRequirements(stock, new BasicOperationContext())).StockCostsStatus).MissingQuantity);
			Assert.Equal(4, Assert.Single(Assert.IsType<InsufficientStatsResult>(commands.FindRequirements(gems, new BasicOperationContext())).StatsCostsStatus).MissingQuantity);
			var stockAndStats = Assert.IsType<InsufficientStockAndStatsResult>(commands.FindRequirements(both, new BasicOperationContext()));
			Assert.Single(stockAndStats.StockCostsStatus);
			Assert.Single(stockAndStats.StatsCostsStatus);

			// Paying the bribe, the 20 rice short are a pack of 50 at 2 gems: still a gem short.
			var paying = new BasicOperationContext(new[] { OperationFlag.PayBribe });
			// With the flag the missing rice is priced in credits, so the result turns from a
			// stock shortfall into a stats shortfall on Credits: 2 needed against the 1 held.
			CostStatus short1 = Assert.Single(Assert.IsType<InsufficientStatsResult>(commands.FindRequirements(stock, paying)).StatsCostsStatus);
			Assert.Equal(StatUnit.Credits, ((UserStatTradeValue)short1.TradeValue).Unit);
			Assert.Equal(1, short1.MissingQuantity);

			// Hammers come in no pack: they stay short of stock.
			Assert.IsType<InsufficientStockResult>(commands.FindRequirements(new StockTradeValue(Hammer, 1, StockStrategy.Exact), paying));
		}

		[Fact]
		public void StatsReachLevelsAndTellWhatWasEarnedSpentAndLevelledUp()
		{
			World(10, 0);
			var events = new List<BasicEventArgs>();
			var eventManager = context.GetObject<BasicEventManager>("basicEventManager");
			// Handlers are added before any change, so every event raised while the stats are
			// updated is collected.
			eventManager.AddHandler<EarnStatEventArgs>((sender, e) => events.Add(e));
			eventManager.AddHandler<SpendStatEventArgs>((sender, e) => events.Add(e));
			eventManager.AddHandler<LevelUpEventArgs>((sender, e) => events.Add(e));
			IUserStatsService service = context.GetObject<IUserStatsService>("userStatsService");

			UserStats stats = service.GetStats();
			stats.GetStat<LeveledStat>(StatUnit.Xp).Add(60);
			stats.GetStat<IStat>(StatUnit.Credits).Substract(4);
			service.UpdateStats(stats);

			// By the time UpdateStats returns, one event of each kind has been raised with its
			// count or level, and the stored stats report no pending changes.
			Assert.Equal(2, service.GetStats().GetStat<LeveledStat>(StatUnit.Xp).GetLevel().Num);
			Assert.Equal(60, Assert.Single(events.OfType<EarnStatEventArgs>()).Count);
			Assert.Equal(4, Assert.Single(events.OfType<SpendStatEventArgs>()).Count);
			Assert.Equal(2, Assert.Single(events.OfType<LevelUpEventArgs>()).Level);
			Assert.False(service.GetStats().HasChanges());

			// Coins were never given: they start at their initial value.
			Assert.Equal(0, service.GetStats().GetStat<IStat>(StatUnit.Coins).Value);
		}

		[Fact]
		public void PastTheLastLevelALoopingStatKeepsLevellingAndAnotherStops()
		{
			var levels = new[] { new LevelDefinition(1, 0, null), new LevelDefinition(2, 100, null) };
			var looping = new LeveledStatDefinition(StatUnit.HeroXp, levels, 50);
			var topped = new LeveledStatDefinition(StatUnit.Xp, levels, 0);

			// Levels 1 and 2 sit at 0 and 100. Past them the looping definition adds 50 per level,
			// so 150 is level 3 and 200 is level 4, and 210 falls in 4. With a step of 0 the stat
			// stays at level 2, has no level 3, and asks 100, the last level's value, for level 3.
			Assert.Equal(4, looping.GetLevelByValue(210).Num);
			Assert.Equal(200, looping.GetRequiredValue(4));
			Assert.Equal(2, topped.GetLevelByValue(210).Num);
			Assert.Null(topped.GetLevelByNum(3));
			Assert.Equal(100, topped.GetRequiredValue(3));
		}
	}
}
