using System;
using System.Linq;
using Calnorex.Commons.Daos.Users;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Flags;
using Calnorex.Commons.Models.Users;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Backend.Commands.Impl;
using Calnorex.Game.Daos.Users;
using Calnorex.Game.Facades.DailyBonuses;
using Calnorex.Game.Settings.Parsers;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The daily bonus grid of the shipped settings for a player who started eight days ago, as
	/// the session's start and the daily reward popup reach it.
	/// </summary>
	public class DailyBonusTests : MetaTest
	{
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='userDao' class='Calnorex.Commons.Daos.Users.CacheUserDao'/>
  <object id='userService' class='Calnorex.Commons.Services.Users.UserService'/>
  <object id='userInfoDao' class='Calnorex.Game.Daos.Users.CacheUserInfoDao'/>
  <object id='userInfoService' class='Calnorex.Game.Services.Users.UserInfoService'/>
  <object id='tradeService' class='AssemblyCSharp.Tests.Meta.MetaTest+Rewards'/>
  <object id='itemFacade' class='Calnorex.Game.Facades.Items.GameItemFacade'/>
  <object id='dailyBonusService' class='Calnorex.Game.Services.DailyBonuses.DailyBonusService'/>
  <object id='activityService' class='Calnorex.Game.Services.Activities.ActivityService'/>
  <object id='dailyBonusFacade' class='Calnorex.Game.Facades.DailyBonuses.DailyBonusFacade'/>
  <object class='Calnorex.Game.Backend.Commands.Impl.StartSessionCommand' singleton='false'/>
  <object class='Calnorex.Game.Backend.Commands.Impl.CollectDailyBonusCommand' singleton='false'/>
</context>";

		private readonly Context context;
		private readonly DailyBonusFacade bonuses;

		public DailyBonusTests()
		{
			LoadSettings(new ViewSettingsParser("Data/view-config"), new GameGeneralSettingsParser("Data/general-config"));
			context = Load(Definitions);
			context.GetObject<CacheUserDao>("userDao").Insert(new User(0, 0, new BitmaskFlagSet(), new BitmaskFlagSet(), 0, DateTime.Now.Date.AddDays(-8).AddHours(1)));
			var info = context.GetObject<CacheUserInfoDao>("userInfoDao");
			info.Save("db_gid", "1");
			info.Save("db_ngid", "1");
			bonuses = context.GetObject<DailyBonusFacade>("dailyBonusFacade");
		}

		/// <summary>
		/// Starting the session activates the day of the grid the player plays (the eighth day
		/// after the start is day 1 of a second round of seven), which the popup then offers; its
		/// reward comes once, and no other day can be collected.
		/// </summary>
		[Fact]
		public void TheSessionActivatesTodaysBonusWhichIsCollectedOnce()
		{
			Assert.False(bonuses.HasReadyDailyBonuses());

			Assert.True(context.GetObject<StartSessionCommand>().Execute().Success);

			Assert.Equal(1, bonuses.GetCurrentDay());
			Assert.True(bonuses.HasReadyDailyBonuses());
			Assert.Equal(new[] { false, true, false, false, false, false, false }, bonuses.GetDailyBonuses().Select(bonus => bonus.Activated));
			Assert.Equal("coins", bonuses.GetDailyBonus(1).Reward.name);

			CollectDailyBonusCommand collect = context.GetObject<CollectDailyBonusCommand>();
			collect.Day = 1;
			Assert.True(collect.Execute().Success);
			Assert.Single(context.GetObject<Rewards>("tradeService").Given);
			Assert.True(bonuses.GetDailyBonus(1).Collected);
			Assert.False(bonuses.HasReadyDailyBonuses());
			Assert.False(bonuses.TryCollect(1).Success);
			Assert.False(bonuses.TryCollect(2).Success);
			Assert.True(context.GetObject<StartSessionCommand>().Execute().Success);
			Assert.True(bonuses.GetDailyBonus(1).Collected);
		}
	}
}
