using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daos.Goals;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Goals;
using Calnorex.Commons.Models.Commerce;
using Calnorex.Commons.Models.Goals;
using Calnorex.Commons.Services.Goals.Processors;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Goals;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Services.Goals
{
	using Calnorex.Commons.Models.Goals.Definitions;

	/// <summary>
	/// Keeps the player's goals: opens a goal when its lock opens, counts the game's events
	/// towards the tasks of the active goals, completes a goal when all its tasks are done and
	/// gives its reward, at once or when collected (Collectable goals).
	/// </summary>
	public class GoalService : IGoalService
	{
		private static readonly ILog log = LogManager.GetLogger (typeof(GoalService));

		private bool checking;

		protected IGoalDao GoalDao { get; set; }

		protected ILockService LockService { get; set; }

		protected ITradeService TradeService { get; set; }

		protected BasicEventManager BasicEventManager { get; set; }

		/// <summary>
		/// Works out what a retroactive task counts when its goal opens; none counts nothing.
		/// </summary>
		public IRetroactiveTaskProcessor RetroactiveTaskProcessor { get; set; }

		/// <summary>
		/// Listens to every event of the game.
		/// </summary>
		public void Init ()
		{
			Type baseType = typeof(BasicEventArgs);
			foreach (Type type in baseType.Assembly.GetTypes ()) {
				if (!type.IsAbstract && baseType.IsAssignableFrom (type)) {
					BasicEventManager.AddHandler<BasicEventArgs> (type, OnEvent, null);
				}
			}
		}

		public UserGoals FindUserGoals ()
		{
			return GoalDao.GetGoals ();
		}

		/// <summary>
		/// Null when the player does not have the goal.
		/// </summary>
		public Goal FindGoal (int code)
		{
			return FindUserGoals ().GetGoal (code);
		}

		public IEnumerable<Goal> FindGoalsByCategory (string category)
		{
			return FindUserGoals ().Goals.Where (goal => goal.Definition.Categories.Contains (category)).ToList ();
		}

		/// <summary>
		/// Opens each goal the player does not have whose lock is open; goals with an expiration
		/// date only when analizeExpirableGoals, and only before that date.
		/// </summary>
		public void CheckForNewGoals (bool analizeExpirableGoals)
		{
			if (checking) {
				return;
			}
			checking = true;
			try {
				UserGoals goals = FindUserGoals ();
				foreach (GoalDefinition definition in SettingsModel.Instance.GetSettings<GoalSettings> ().GetGoalDefinitions ()) {
					if (goals.GetGoal (definition.Code) != null) {
						continue;
					}
					if (definition.ExpirationDate != null && (!analizeExpirableGoals || DateTimeHelper.Current () >= definition.ExpirationDate)) {
						continue;
					}
					if (LockService.CheckLock (definition.Lock)) {
						ActivateGoal (definition.Code);
					}
				}
			} finally {
				checking = false;
			}
		}

		public void BuyGoalTask (int goalCode, int taskCode, string buyMethod)
		{
			BuyGoalTask (goalCode, taskCode, buyMethod, new BasicOperationContext ());
		}

		/// <summary>
		/// Pays the task's buy method and completes the task. Throws InvalidOperationException
		/// when the goal is not active or the task cannot be bought that way, LockedException
		/// when the buy method's lock is shut.
		/// </summary>
		public void BuyGoalTask (int goalCode, int taskCode, string buyMethod, IOperationContext context)
		{
			Goal goal = FindGoal (goalCode);
			Task task;
			if (goal == null || goal.State != GoalState.Active || !goal.Tasks.TryGetValue (taskCode, out task) || task.CheckAccomplished ()) {
				throw new InvalidOperationException (string.Format ("Task {0} of goal {1} cannot be bought", taskCode, goalCode));
			}
			if (task.Definition.Buyable == null || !task.Definition.Buyable.HasBuyMethod (buyMethod)) {
				throw new InvalidOperationException (string.Format ("Task {0} cannot be bought by {1}", taskCode, buyMethod));
			}
			BuyMethod method = task.Definition.Buyable.GetBuyMethod (buyMethod);
			LockService.ValidateLock (method.Lock, task, buyMethod, context);
			if (method.Cost != null) {
				TradeService.ProcessCost (method.Cost, context);
			}
			task.Complete ();
			GoalDao.SaveTask (task);
			CheckGoal (goal);
		}

		/// <summary>
		/// Gives the player the goal with its tasks, retroactive ones counting what was done
		/// before.
		/// </summary>
		public void ActivateGoal (int goalCode)
		{
			GoalDefinition definition = SettingsModel.Instance.GetSettings<GoalSettings> ().GetGoalDefinition (goalCode);
			Goal goal = new Goal (goalCode, DateTimeHelper.Current (), null, false, false);
			FindUserGoals ().AddGoal (goal);
			GoalDao.SaveGoal (goal);
			foreach (TaskDefinition taskDefinition in definition.Tasks) {
				Task task = new Task (taskDefinition.Code, null, 0);
				goal.Tasks.Add (task.Code, task);
				if (taskDefinition.Retroactive && RetroactiveTaskProcessor != null) {
					int advance = RetroactiveTaskProcessor.GetTaskAdvance (taskDefinition);
					if (advance > 0) {
						task.Advance (advance);
					}
				}
				GoalDao.SaveTask (task);
			}
			log.DebugFormat ("Goal {0} activated", goalCode);
			CheckGoal (goal);
		}

		public void ShowGoal (int goalCode)
		{
			Goal goal = FindGoal (goalCode);
			if (goal != null) {
				goal.WasShown = true;
				GoalDao.SaveGoal (goal);
			}
		}

		/// <summary>
		/// Gives the reward of a completed goal. Throws InvalidOperationException when the goal is
		/// not completed or was already collected.
		/// </summary>
		public void CollectGoal (int goalCode)
		{
			Goal goal = FindGoal (goalCode);
			if (goal == null || goal.State != GoalState.Completed || goal.WasCollected ()) {
				throw new InvalidOperationException (string.Format ("Goal {0} cannot be collected", goalCode));
			}
			Collect (goal);
		}

		/// <summary>
		/// The share of the goal's tasks done, each task by its count against its amount: 0 to 1;
		/// 0 for a goal the player does not have, 1 for a completed one.
		/// </summary>
		public double GetGoalProgress (int goalCode)
		{
			Goal goal = FindGoal (goalCode);
			if (goal == null) {
				return 0;
			}
			if (goal.State == GoalState.Completed) {
				return 1;
			}
			IList<TaskDefinition> definitions = goal.Definition.Tasks;
			if (definitions.Count == 0) {
				return 0;
			}
			double progress = 0;
			foreach (TaskDefinition definition in definitions) {
				Task task;
				if (goal.Tasks.TryGetValue (definition.Code, out task)) {
					progress += task.CheckAccomplished () || definition.Amount <= 0 ? 1 : (double)task.CurrentValue / definition.Amount;
				}
			}
			return progress / definitions.Count;
		}

		/// <summary>
		/// Counts the event towards the active goals, then opens the goals it may have unlocked.
		/// </summary>
		public void OnEvent (object sender, BasicEventArgs args)
		{
			if (SettingsModel.Instance == null || SettingsModel.Instance.GetSettings<GoalSettings> () == null) {
				return;
			}
			foreach (Goal goal in FindUserGoals ().Goals.ToList ()) {
				if (goal.NotifyEvent (args)) {
					foreach (Task task in goal.Tasks.Values) {
						if (task.IsUpdated ()) {
							GoalDao.SaveTask (task);
						}
					}
					CheckGoal (goal);
				}
			}
			CheckForNewGoals (false);
		}

		private void CheckGoal (Goal goal)
		{
			if (goal.State != GoalState.Active || !goal.CheckAccomplished ()) {
				return;
			}
			goal.Complete ();
			GoalDao.SaveGoal (goal);
			log.DebugFormat ("Goal {0} completed", goal.Code);
			if (!goal.Definition.Collectable) {
				Collect (goal);
			}
			BasicEventManager.Dispatch (this, new GoalCompleteEventArgs (goal.Definition));
		}

		private void Collect (Goal goal)
		{
			if (goal.Definition.Reward != null) {
				TradeService.ProcessReward (goal.Definition.Reward, new BasicOperationContext ());
			}
			goal.Collected = true;
			GoalDao.SaveGoal (goal);
		}
	}
}
