using System;
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daemons.Timers;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.States;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.States.Transitions.Conditions;
using Calnorex.Commons.Models.Timers;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Services.States
{
	/// <summary>
	/// Runs the state machines of the items. An action of the item's state must be open by its
	/// lock; it takes its cost, adds its counters, gives its reward, and then the transition of
	/// its name, if the state has one, moves the item on. Transitions with a condition (a time
	/// in the state, a date) are taken as soon as it is met: when an item is brought up to date,
	/// and when the timer set for the soonest of them fires. An item that enters a state that
	/// transforms it becomes an item of the new code; one that transforms into nothing leaves
	/// the world. Costs and rewards taken are kept in the operation context ("costs",
	/// "rewards").
	/// </summary>
	public class StateService : IStateService
	{
		public const string CostsKey = "costs";
		public const string RewardsKey = "rewards";
		public const string ItemKey = "item";

		/// <summary>
		/// Guards against states whose conditions are met at once in a circle.
		/// </summary>
		private const int MaxTransitions = 100;

		protected IItemService ItemService { get; set; }

		protected IItemService RackService { get; set; }

		protected IGridService GridService { get; set; }

		protected ILockService LockService { get; set; }

		protected ITradeService TradeService { get; set; }

		protected ITimerManager TimerManager { get; set; }

		protected BasicEventManager EventManager { get; set; }

		public Item PerformAction (Item item, string action)
		{
			return PerformAction (item, action, new BasicOperationContext ());
		}

		public Item PerformAction (Item item, string action, IOperationContext context)
		{
			return Perform (item, action, context, false);
		}

		public Item PerformInternalAction (Item item, string actionName)
		{
			return PerformInternalAction (item, actionName, new BasicOperationContext ());
		}

		public Item PerformInternalAction (Item item, string actionName, IOperationContext context)
		{
			return Perform (item, actionName, context, true);
		}

		public Item UpdateToCurrentState (Item item)
		{
			return UpdateToCurrentState (item, false, new BasicOperationContext ());
		}

		public Item UpdateToCurrentState (Item item, bool forceInit)
		{
			return UpdateToCurrentState (item, forceInit, new BasicOperationContext ());
		}

		public Item UpdateToCurrentState (Item item, IOperationContext context)
		{
			return UpdateToCurrentState (item, false, context);
		}

		/// <summary>
		/// Takes every transition whose condition is met, one after the other; forceInit sets the
		/// item's timer even when its state did not change.
		/// </summary>
		public Item UpdateToCurrentState (Item item, bool forceInit, IOperationContext context)
		{
			IStateful stateful = item.GetCapability<IStateful> ();
			if (stateful == null) {
				return item;
			}
			context.Put (ItemKey, item);
			bool changed = false;
			for (int i = 0; i < MaxTransitions; i++) {
				ITransitionDefinition transition = FindMetTransition (stateful, context);
				if (transition == null) {
					break;
				}
				item = ApplyTransition (item, stateful, transition, context);
				changed = true;
				stateful = item.GetCapability<IStateful> ();
				if (stateful == null) {
					return item;
				}
			}
			if (changed || forceInit) {
				ScheduleTimer (item, stateful);
			}
			return item;
		}

		public IEnumerable<T> GetActionCost<T> (ItemDefinition itemDefinition, string stateName, string actionName, IOperationContext context) where T : ITradeValue
		{
			IStateActionDefinition action = GetAction (itemDefinition, stateName, actionName);
			return action != null && action.Cost != null ? TradeService.GetTradeValues<T> (TradeService.GetCostValues (action.Cost, context)) : new T[0];
		}

		public IEnumerable<T> GetActionReward<T> (ItemDefinition itemDefinition, string stateName, string actionName, IOperationContext context) where T : ITradeValue
		{
			IStateActionDefinition action = GetAction (itemDefinition, stateName, actionName);
			return action != null && action.Reward != null ? TradeService.GetTradeValues<T> (TradeService.GetRewardValues (action.Reward, context)) : new T[0];
		}

		public Lock GetActionLock (ItemDefinition itemDefinition, string stateName, string actionName)
		{
			IStateActionDefinition action = GetAction (itemDefinition, stateName, actionName);
			return action != null ? action.Lock : null;
		}

		/// <summary>
		/// The seconds that an item spends in the state before it moves on by itself; 0 for a
		/// state it does not leave by time.
		/// </summary>
		public int GetTransitionTime (ItemDefinition itemDefinition, string stateName)
		{
			StatefulDefinition stateful = itemDefinition.GetCapability<StatefulDefinition> ();
			IStatefulStateDefinition state = stateful != null ? stateful.GetState (stateName) : null;
			if (state != null) {
				foreach (ITransitionDefinition transition in state.GetTransitions ()) {
					int seconds = transition.Condition.Seconds;
					if (seconds > 0) {
						return seconds;
					}
				}
			}
			return 0;
		}

		protected virtual Item Perform (Item item, string actionName, IOperationContext context, bool internalAction)
		{
			item = UpdateToCurrentState (item, context);
			IStateful stateful = item.GetCapability<IStateful> ();
			if (stateful == null) {
				throw new InvalidOperationException (item + " has no states");
			}
			IStatefulStateDefinition state = stateful.LastKnownState;
			IStateActionDefinition action = state.GetAction (actionName);
			if (action == null || action.IsInternal != internalAction) {
				throw new InvalidOperationException (string.Format ("{0} cannot {1} in state {2}", item, actionName, state.Name));
			}
			context.Put (ItemKey, item);
			LockService.ValidateLock (action.Lock, item, action, context);
			Trade (action.Cost, action.Reward, context);
			stateful.PerformAction (action);
			ITransitionDefinition transition = state.GetTransition (actionName);
			if (transition != null && transition.IsMet (stateful)) {
				LockService.ValidateLock (transition.Lock, item, transition, context);
				item = ApplyTransition (item, stateful, transition, context);
			}
			item = UpdateToCurrentState (item, true, context);
			Save (item);
			return item;
		}

		/// <summary>
		/// The first transition of the item's state that moves by itself, whose condition is met
		/// and whose lock is open.
		/// </summary>
		private ITransitionDefinition FindMetTransition (IStateful stateful, IOperationContext context)
		{
			foreach (ITransitionDefinition transition in stateful.LastKnownState.GetTransitions ()) {
				TransitionDefinition definition = transition as TransitionDefinition;
				bool automatic = definition == null || definition.IsAutomatic;
				if (automatic && transition.IsMet (stateful) && LockService.CheckLock (transition.Lock, context)) {
					return transition;
				}
			}
			return null;
		}

		private Item ApplyTransition (Item item, IStateful stateful, ITransitionDefinition transition, IOperationContext context)
		{
			Trade (transition.Cost, transition.Reward, context);
			IStatefulStateDefinition oldState = stateful.LastKnownState;
			stateful.ApplyTransition (transition);
			EventManager.Dispatch (this, new ChangeStateEventArgs (item, oldState, stateful.LastKnownState));
			if (stateful.HasToRemoveItem ()) {
				CancelTimer (item);
				if (item.Position != null) {
					GridService.RemoveItem (item.Id);
				} else {
					RackService.DeleteItem (item);
				}
			} else if (stateful.HasToTransformItem ()) {
				CancelTimer (item);
				item = GetItemService (item).TransformItem (item, stateful.TransformTo.Value);
			}
			return item;
		}

		private void Trade (ITradeValue cost, ITradeValue reward, IOperationContext context)
		{
			if (cost != null) {
				Collect (context, CostsKey, TradeService.ProcessCost (cost, context));
			}
			if (reward != null) {
				Collect (context, RewardsKey, TradeService.ProcessReward (reward, context));
			}
		}

		private static void Collect (IOperationContext context, string key, IEnumerable<ITradeValue> values)
		{
			List<ITradeValue> collected = context.Get<List<ITradeValue>> (key);
			if (collected == null) {
				collected = new List<ITradeValue> ();
				context.Put (key, collected);
			}
			if (values != null) {
				collected.AddRange (values);
			}
		}

		/// <summary>
		/// One timer for each item, at the soonest time a transition of its state is met; it
		/// brings the item up to date when it fires.
		/// </summary>
		private void ScheduleTimer (Item item, IStateful stateful)
		{
			if (TimerManager == null) {
				return;
			}
			CancelTimer (item);
			DateTime? soonest = null;
			foreach (ITransitionDefinition transition in stateful.LastKnownState.GetTransitions ()) {
				if (!transition.Condition.IsEmpty) {
					DateTime time = transition.Condition.Apply (stateful.Since);
					if (soonest == null || time < soonest) {
						soonest = time;
					}
				}
			}
			if (soonest.HasValue) {
				int itemId = item.Id;
				var timer = new Timer (GetTimerId (item), item, soonest.Value);
				timer.timeCompleted += (sender, wasPaused) => OnTimeCompleted (itemId);
				TimerManager.Add (timer);
			}
		}

		private void CancelTimer (Item item)
		{
			if (TimerManager != null) {
				TimerManager.Remove (GetTimerId (item));
			}
		}

		private void OnTimeCompleted (int itemId)
		{
			Item item = ItemService.GetItem (itemId) ?? RackService.GetItem (itemId);
			if (item != null) {
				Save (UpdateToCurrentState (item, true));
			}
		}

		private static string GetTimerId (Item item)
		{
			return "state-" + item.Id;
		}

		private IItemService GetItemService (Item item)
		{
			return item.Position != null ? ItemService : RackService;
		}

		private void Save (Item item)
		{
			if (GetItemService (item).GetItem (item.Id) != null) {
				GetItemService (item).UpdateItem (item);
			}
		}

		private static IStateActionDefinition GetAction (ItemDefinition itemDefinition, string stateName, string actionName)
		{
			StatefulDefinition stateful = itemDefinition.GetCapability<StatefulDefinition> ();
			IStatefulStateDefinition state = stateful != null ? stateful.GetState (stateName) : null;
			return state != null ? state.GetAction (actionName) : null;
		}
	}
}
