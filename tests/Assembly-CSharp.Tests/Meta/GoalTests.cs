/*
 * Checks achievements and goals on a context built from the definitions below, with the goal
 * settings loaded first. The constructor pulls out the goal service, the reward recorder and the
 * event manager, and has the goal service check for new goals before each test. The first test
 * dispatches an equip-hero event through the event manager and follows one achievement from
 * completed to collected once, through the facade and then the command service. The second feeds
 * events to the goal service directly, checking how a task counts, caps and applies its rules.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Goals;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Events.Definitions;
using Calnorex.Commons.Models.Goals;
using Calnorex.Commons.Services.Commands;
using Calnorex.Commons.Services.Goals;
using Calnorex.Commons.Settings.Parsers;
using System.Linq;
using Calnorex.Game.Events.Achievements;
using Calnorex.Game.Events.Heroes;
using Calnorex.Game.Facades.Achievements;
using Calnorex.Game.Models.Achievements;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The achievements of the shipped goal settings, with the goal service, its locks and the
	/// goal commands joined as the game's context joins them.
	/// </summary>
	public class GoalTests : MetaTest
	{
		/// <summary>
		/// tradeService is MetaTest's Rewards, whose Given list records each reward handed out, so
		/// the tests can count rewards; goalService and achievementFacade name Init as their init
		/// method.
		/// </summary>
		private const string Definitions = @"<context>
  <object id='basicEventManager' class='Calnorex.Commons.Events.BasicEventManager'/>
  <object id='coroutineRunner' class='CoroutineRunner'/>
  <object id='switchService' class='Calnorex.Commons.Services.Switches.SwitchService'/>
  <object id='messageBuffer' class='Calnorex.Commons.Backend.Messages.Buffers.MessageBuffer'/>
  <object id='messageQueue' class='Calnorex.Commons.Backend.Messages.MessageQueue'/>
  <object id='applicationManager' class='ApplicationManager'/>
  <object id='messageBroker' class='AssemblyCSharp.Tests.Backend.OfflineServerTest+Broker'/>
  <object id='commandService' class='Calnorex.Commons.Services.Commands.CommandService'/>
  <object id='earlyUnlockDao' class='Calnorex.Commons.Daos.Locks.CacheEarlyUnlockDao'/>
  <object id='lockService' class='Calnorex.Commons.Services.Locks.LockService'>
    <property name='Checkers'>
      <list>
        <object class='Calnorex.Commons.Services.Locks.Checkers.GoalUnlockConditionChecker'/>
      </list>
    </property>
  </object>
  <object id='tradeService' class='AssemblyCSharp.Tests.Meta.MetaTest+Rewards'/>
  <object id='goalDao' class='Calnorex.Commons.Daos.Goals.CacheGoalDao'/>
  <object id='goalService' class='Calnorex.Commons.Services.Goals.GoalService' init-method='Init'/>
  <object id='goalFacade' class='Calnorex.Commons.Facades.Items.GoalFacade'/>
  <object id='goalCommand' class='Calnorex.Commons.Backend.Commands.Impl.GoalCommand' singleton='false'/>
  <object id='itemFacade' class='Calnorex.Game.Facades.Items.GameItemFacade'/>
  <object id='achievementFacade' class='Calnorex.Game.Facades.Achievements.AchievementFacade' init-method='Init'/>
</context>";

		/// <summary>
		/// Goal codes of the shipped goal settings as the tests use them: FitUpHero completes on
		/// equipping the hero, SummonBalls stays out of the Town tab until then, and Fights counts
		/// kills in fights.
		/// </summary>
		private const int FitUpHero = 1;
		private const int SummonBalls = 3;
		private const int Fights = 4;

		private readonly GoalService goals;
		private readonly Rewards rewards;
		private readonly BasicEventManager events;

		public GoalTests()
		{
			LoadSettings(new ViewSettingsParser("Data/view-config"), new GoalSettingsParser("Data/goal-config"));
			Context context = Load(Definitions);
			goals = context.GetObject<GoalService>("goalService");
			rewards = context.GetObject<Rewards>("tradeService");
			events = context.GetObject<BasicEventManager>("basicEventManager");
			// Runs before each test, so FitUpHero is already listed at progress 0 when the first
			// test starts.
			goals.CheckForNewGoals(true);
		}

		/// <summary>
		/// The achievements popup lists the open achievements under their tabs, with their reward;
		/// equipping the hero completes the first, which the HUD hears of and shows ready, and
		/// opens the one locked on it; its reward comes when the player collects it, once.
		/// </summary>
		[Fact]
		public void EquippingTheHeroCompletesAnAchievementThatIsCollectedOnce()
		{
			AchievementFacade achievements = Context.Instance.GetObject<AchievementFacade>("achievementFacade");
			Achievement first = achievements.GetAchievements().Get("Town").First(achievement => achievement.Code == FitUpHero);
			Assert.Equal(0, first.Progress);
			Assert.Equal("coins", Assert.Single(first.Rewards).name);
			Assert.DoesNotContain(achievements.GetAchievements().Get("Town"), achievement => achievement.Code == SummonBalls);
			Assert.False(achievements.HasReadyAchievements());
			var completed = new List<int>();
			// Records the code of every completed achievement, so the test can check that the one
			// dispatch completes FitUpHero and nothing else.
			events.AddHandler<AchievementCompleteEventArgs>((sender, args) => completed.Add(args.Achievement.Code));

			// Sent through the event manager rather than to the goal service, so the goal service
			// must hear it as a handler.
			events.Dispatch(this, new EquipHeroEventArgs(new[] { 4001 }));

			Assert.Equal(new[] { FitUpHero }, completed);
			Assert.True(achievements.HasReadyAchievements());
			Assert.Equal(GoalState.Completed, goals.FindGoal(FitUpHero).State);
			Assert.Equal(1, goals.GetGoalProgress(FitUpHero));
			Assert.Equal(GoalState.Active, goals.FindGoal(SummonBalls).State);
			// Completion alone gives nothing; the reward waits for collection.
			Assert.Empty(rewards.Given);

			Context.Instance.GetObject<GoalFacade>("goalFacade").TryCollectGoal(FitUpHero);
			Assert.True(goals.FindGoal(FitUpHero).WasCollected());
			Assert.Single(rewards.Given);
			// A second collect, through the command service this time, fails and gives nothing, so
			// Given still holds one reward.
			Assert.False(Context.Instance.GetObject<ICommandService>("commandService").CollectGoal(FitUpHero).Success);
			Assert.Single(rewards.Given);
		}

		/// <summary>
		/// A test event named FINISH_FIGHT that carries a UNITS_KILLED count and a Level a task
		/// rule can compare.
		/// </summary>
		private class Fight : BasicEventArgs
		{
			public Fight(int killed, int level)
			{
				AddCount("UNITS_KILLED", killed);
				Level = level;
			}

			public override string Name
			{
				get { return "FINISH_FIGHT"; }
			}

			public int Level { get; private set; }
		}

		/// <summary>
		/// A task counts the event's count of its count name, up to its amount; an event of
		/// another action, or one that fails a rule of the task, counts nothing; a goal not
		/// completed cannot be collected.
		/// </summary>
		[Fact]
		public void ATaskCountsItsActionsNamedCountUpToItsAmountWhenItsRulesAreMet()
		{
			Goal goal = goals.FindGoal(Fights);
			// An event of another action, which adds nothing to the fight task.
			goals.OnEvent(this, new EquipHeroEventArgs(new int[0]));
			goals.OnEvent(this, new Fight(30, 1));
			// The task's amount is 50, so 30 kills give 30 / 50 = 0.6.
			Assert.Equal(0.6, goals.GetGoalProgress(Fights), 3);
			Assert.Throws<InvalidOperationException>(() => goals.CollectGoal(Fights));

			// A further 30 would make 60, but the count stops at the amount, 50, and the goal
			// completes.
			goals.OnEvent(this, new Fight(30, 1));
			Assert.Equal(GoalState.Completed, goal.State);
			Assert.Equal(50, goal.Tasks[401].CurrentValue);

			// A bare task with one rule, level ge 3: a fight at level 2 fails the rule and counts
			// nothing, one at level 3 counts its 10 kills.
			var task = new Task(401, null, 0);
			var rule = new EventRuleDefinition("level", "ge", new[] { "3" });
			task.Definition.Rules.Add(rule);
			Assert.False(task.NotifyEvent(new Fight(10, 2)));
			Assert.True(task.NotifyEvent(new Fight(10, 3)));
			Assert.Equal(10, task.CurrentValue);
		}
	}
}
