/*
 * Builds achievements from goal definitions and live goal state, and relays goal completion as
 * achievement events. Init has to be called to subscribe to completions of visible goals. Listing,
 * readiness checks and collection all read definitions from the settings singleton and the live
 * goal from the goal service. Collection first checks that the reward's stock fits in storage, and
 * only then asks the command service to collect the goal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using UnityEngine;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Goals;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Goals;
using Calnorex.Commons.Models.Goals.Definitions;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Goals;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Goals;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Game.Events.Achievements;
using Calnorex.Game.Facades.Commands;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Models.Achievements;
using Calnorex.Game.Services.Commands;

namespace Calnorex.Game.Facades.Achievements
{
    public class AchievementFacade : BaseFacade
    {
        public void Init()
        {
            // The filter limits handling to visible goals, so the completion of a hidden goal
            // produces no achievement event.
            BasicEventManager.AddHandler<GoalCompleteEventArgs>(OnGoalComplete, args => args.Goal.Visible);
        }

        public void OnGoalComplete(object sender, GoalCompleteEventArgs args)
        {
            // GetAchievement returns null for a goal that is neither active nor completed, and the
            // event is dispatched with that value.
            var achievement = GetAchievement(args.Goal.Code);
            BasicEventManager.Dispatch(this, new AchievementCompleteEventArgs(achievement));
            
        }

        public Achievement GetAchievement(int code) 
        {
            var goalSettings = SettingsModel.Instance.GetSettings<GoalSettings>();
            var goalDefinition = goalSettings.GetGoalDefinition(code);
            return GetAchievement(goalDefinition);
        }

        private Achievement GetAchievement(GoalDefinition goalDefinition)
        {
            var goal = GoalService.FindGoal(goalDefinition.Code);
            // Only active or completed goals become achievements. A missing goal or any other
            // state yields null, which GetAchievements skips.
            if (goal == null || (goal.State != GoalState.Active && goal.State != GoalState.Completed))
            {
                return null;
            }

            var code = goalDefinition.Code;
            var name = goalDefinition.Name;
            // The progress comes from the goal service as a double and is narrowed to float for
            // the Achievement.
            var progress = (float) GetProgress(goal);
            var completed = goal.State == GoalState.Completed;
            var collected = goal.WasCollected();
            var rewards = ItemFacade.GetRewardsItemInfos(goalDefinition.Reward).ToList();
            var categories = goalDefinition.Categories;
            return new Achievement(code, name, progress, completed, collected, rewards, categories);
        }

        private double GetProgress(Goal goal)
        {
            return GoalService.GetGoalProgress(goal.Code);
        }

        public MultiDictionary<string, Achievement> GetAchievements()
        {
            var achievements = new List<Achievement>();

            var goalSettings = SettingsModel.Instance.GetSettings<GoalSettings>();
            var definitions = goalSettings.GetGoalDefinitions();
            foreach (var goalDefinition in definitions)
            {
                if (goalDefinition.Visible)
                {
                    var achievement = GetAchievement(goalDefinition);
                    if (achievement != null)
                    {
                        achievements.Add(achievement);
                    }
                }
            }
            
            var result = new MultiDictionary<string, Achievement>();
            // Sorted in descending comparer order: unfinished achievements with higher progress
            // come first, and collected ones, valued at -1, come last. For example, progress
            // values 0.8 and 0.2 plus one collected achievement order as 0.8, 0.2, collected.
            var sorted = achievements.OrderByDescending(key => key, new AchievementComparer());
            foreach (var achievement in sorted)
            {
                // An achievement is added under each of its categories, so it can appear under
                // more than one key.
                foreach (var category in achievement.Categories)
                {
                    result.Add(category, achievement);
                }
            } 
            return result;
        }
        
        public bool HasReadyAchievements() 
        {
            var goalSettings = SettingsModel.Instance.GetSettings<GoalSettings>();
            var definitions = goalSettings.GetGoalDefinitions();
            foreach (var goalDefinition in definitions)
            {
                // Stops at the first ready goal. Visibility is checked through the goal's own
                // definition inside IsReadyAchievement.
                if (IsReadyAchievement(goalDefinition.Code))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsReadyAchievement(int code)
        {
            var goal = GoalService.FindGoal(code);
            // Ready means visible, completed and not yet collected; a goal that the service cannot
            // find is never ready.
            return goal != null && 
                   goal.Definition.Visible && 
                   goal.State == GoalState.Completed && 
                   !goal.WasCollected();
        }

        public OperationResult TryCollect(int code) 
        {
            var goalSettings = SettingsModel.Instance.GetSettings<GoalSettings>();
            var goalDefinition = goalSettings.GetGoalDefinition(code);
            // Rewards are evaluated with a new operation context, and only their stock values are
            // checked against storage.
            var rewards = TradeService.GetRewardValues(goalDefinition.Reward, new BasicOperationContext());
            var stockValues = TradeService.GetTradeValues<StockTradeValue>(rewards);
            var result = CommandFacade.CanAddToStock(stockValues);
            
            if (result.Success)
            {
                return CommandService.CollectGoal(code);
            }
            // When storage is short, the player is told which storage is full and a failure is
            // returned without collecting.
            if (result is InsufficientStorageResult)
            {
                var insufficientStorageResult = (InsufficientStorageResult) result;
                CommandFacade.NotifyFullStorage(insufficientStorageResult.Storage);
                return new OperationResult("fail", "insufficient storage");
            }
            // Any other failed check returns a generic failure that names the goal code.
            return new OperationResult("fail", "Goal "+ code +" cannot be collected");
        }

        private class AchievementComparer : IComparer<Achievement>
        {
			public int Compare( Achievement achievement1, Achievement achievement2) {
                // Math.Sign reduces the float difference to -1, 0 or 1, so small gaps such as 0.5
                // against 0.3 still order correctly as 1.
                return Math.Sign(GetOrderValue(achievement1) - GetOrderValue(achievement2));
            }

            private float GetOrderValue(Achievement achievement)
            {
                // A collected achievement gets -1, which places it below any progress value
                // greater than -1.
                return achievement.Collected ? -1 : achievement.Progress;
            }
        }

        // Injections
        private IGoalService GoalService { get; set; }
        private ITradeService TradeService { get; set; }
        private IGameCommandService CommandService { get; set; }
        private BasicEventManager BasicEventManager { get; set; }
        private GameItemFacade ItemFacade { get; set; }
        private GameCommandFacade CommandFacade { get; set; }
    }
}
