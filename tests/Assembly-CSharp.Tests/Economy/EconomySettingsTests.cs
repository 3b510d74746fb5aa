/*
 * Checks the settings the economy reads. The shipped general configuration is parsed for stat and
 * speed-up definitions. A reward read from XML maps into trade values, including a weighted choice
 * between events.
 */
using System.Collections;
using System.Linq;
using AssemblyCSharp.Tests.Profiles;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Models.Stocks;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Dtos.Trades;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Trades;
using Calnorex.Commons.Settings.Stats;
using Calnorex.Commons.Settings.Timers;
using Calnorex.Commons.Xml.Serialization.Xsd;
using Calnorex.Game.Settings.Parsers;
using Calnorex.Game.Settings.Parsers.Mappers.Trades;
using Xunit;

namespace AssemblyCSharp.Tests.Economy
{
	public class EconomySettingsTests : EngineTest
	{
		[Fact]
		public void TheShippedGeneralSettingsGiveTheStatsAndTheSpeedUpCosts()
		{
			// Both shared singletons are replaced so the parse starts from empty settings. The
			// parser context is cleared in finally so later tests never see it.
			SettingsModel.Instance = new SettingsModel();
			ParserContextHolder.Context = new ParserContext();
			try
			{
				// Execute returns an enumerator of steps. Draining it in the loop runs every step
				// at once, with no frame between them.
				IEnumerator steps = new GameGeneralSettingsParser("Data/general-config").Execute();
				while (steps.MoveNext())
				{
				}
			}
			finally
			{
				ParserContextHolder.Context = null;
			}

			StatSettings stats = SettingsModel.Instance.GetSettings<StatSettings>();
			Assert.IsType<SimpleStatDefinition>(stats.GetDefinition(StatUnit.Credits));
			LeveledStatDefinition xp = stats.GetDefinition<LeveledStatDefinition>(StatUnit.Xp);
			// In the shipped data, 60 Xp falls in level 2, and that level's reward has a delta of
			// 10.
			Assert.Equal(2, xp.GetLevelByValue(60).Num);
			Assert.Equal(10, ((UserStatTradeValue)xp.GetLevelByNum(2).Reward).Delta);
			Assert.NotNull(stats.GetDefinition<LeveledStatDefinition>(StatUnit.HeroXp));
			// An hour and a half left: from an hour on, a gem every five minutes.
			Assert.Equal(18, SettingsModel.Instance.GetSettings<SpeedUpSettings>().GetDefinition("DEFAULT").GetTimes(5400));
		}

		[Fact]
		public void ARewardReadFromTheSettingsIsItsTradeValues()
		{
			const string xml = @"<RewardDto category=""first-time"">
  <stats coins=""5"" hero_xp=""20""/>
  <stock code=""3001"" quantity=""3"" saturation=""true""/>
  <probability>
    <event value=""3""><stock code=""3002""/></event>
    <event value=""1""><stats credits=""1""/></event>
  </probability>
</RewardDto>";
			// Installs the game's mappers in the shared factory, so the reward mapper and the stat
			// values it builds are the game versions.
			MapperFactory.Override<RewardMapper>(new GameRewardMapper());
			MapperFactory.Override<UserStatTradeValueMapper>(new GameUserStatTradeValueMapper());

			var reward = (MultipleTradeValue)MapperFactory.Get<RewardMapper>().Map(GameSerializer.Deserialize<RewardDto>(xml));

			Assert.Equal("first-time", reward.Category);
			UserStatTradeValue[] stats = reward.Values.OfType<UserStatTradeValue>().ToArray();
			// Stat values come out in attribute order, coins then hero_xp.
			Assert.Equal(new IStatUnit[] { StatUnit.Coins, StatUnit.HeroXp }, stats.Select(stat => stat.Unit));
			StockTradeValue stock = reward.Values.OfType<StockTradeValue>().Single();
			Assert.Equal(StockStrategy.Saturation, stock.Strategy);
			Assert.Equal(3, stock.Quantity);
			// The stock value takes its category from the reward around it.
			Assert.Equal("first-time", stock.Category);
			ProbabilityTradeValue chance = reward.Values.OfType<ProbabilityTradeValue>().Single();
			// Weights 3 and 1 add up to 4. GetValue takes a slot from 0 to 3: slots 0 to 2 give
			// the first event (3 / 4 = 75) and slot 3 gives the second.
			Assert.Equal(75, chance.GetProbability(chance.GetValue(0)));
			// The event's stock gives no quantity and counts as 1.
			Assert.Equal(1, ((StockTradeValue)chance.GetValue(2)).Quantity);
			Assert.IsType<UserStatTradeValue>(chance.GetValue(3));
		}
	}
}
