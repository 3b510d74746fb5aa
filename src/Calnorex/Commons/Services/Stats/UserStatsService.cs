using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daos.Stats;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stats;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Stats.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Stats;

namespace Calnorex.Commons.Services.Stats
{
	/// <summary>
	/// The player's stats. Changes are made on the stats GetStats hands out and kept by
	/// UpdateStats, which tells what was earned, spent and levelled up, and gives each level
	/// reached its reward.
	/// </summary>
	public class UserStatsService : IUserStatsService
	{
		protected IUserStatsDao UserStatsDao { get; set; }

		protected BasicEventManager EventManager { get; set; }

		protected ITradeService TradeService { get; set; }

		/// <summary>
		/// A simple or leveled stat the player has no value of yet starts at its definition's
		/// initial value (a leveled one at zero).
		/// </summary>
		public UserStats GetStats ()
		{
			UserStats stats = UserStatsDao.Get ();
			if (stats == null) {
				stats = new UserStats ();
				UserStatsDao.Insert (stats);
			}
			StatSettings settings = SettingsModel.Instance != null ? SettingsModel.Instance.GetSettings<StatSettings> () : null;
			if (settings != null) {
				foreach (IStatDefinition definition in settings.GetDefinitions ()) {
					if (stats.GetStat<IStat> (definition.Unit) != null) {
						continue;
					}
					if (definition is SimpleStatDefinition) {
						stats.AddStat (new SimpleStat (definition, ((SimpleStatDefinition)definition).Initial));
					} else if (definition is LeveledStatDefinition) {
						stats.AddStat (new LeveledStat ((LeveledStatDefinition)definition, 0));
					}
				}
			}
			return stats;
		}

		public void UpdateStats (UserStats stats)
		{
			var events = new List<BasicEventArgs> ();
			var rewards = new List<ITradeValue> ();
			foreach (IStat stat in stats.GetStats ()) {
				if (!stat.HasChanges ()) {
					continue;
				}
				IStatUnit unit = stat.Definition.Unit;
				events.Add (stat.Delta > 0 ? (BasicEventArgs)new EarnStatEventArgs (unit, stat.Delta) : new SpendStatEventArgs (unit, -stat.Delta));
				LeveledStat leveled = stat as LeveledStat;
				if (leveled != null) {
					int level = leveled.GetLevel ().Num;
					int initial = leveled.GetLevelByValue (leveled.Initial).Num;
					for (int num = initial + 1; num <= level; num++) {
						rewards.Add (leveled.LeveledStatDefinition.GetLevelByNum (num).Reward);
					}
					if (level > initial) {
						events.Add (new LevelUpEventArgs (unit, level));
					}
				}
			}
			stats.Apply ();
			UserStatsDao.Update (stats);
			if (events.Count == 0) {
				return;
			}
			foreach (BasicEventArgs args in events) {
				EventManager.Dispatch (this, args);
			}
			EventManager.Dispatch (this, new StatsUpdateEventArgs (stats));
			foreach (ITradeValue reward in rewards) {
				TradeService.ProcessReward (reward, new BasicOperationContext ());
			}
		}
	}
}
