using System;
using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Facades.Commands.Delegate;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Locks;
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Commands;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Facades.Items
{
	/// <summary>
	/// What the views ask of the items and their states, and the interactions with them. An
	/// interaction is an action of the item's current state: it can be done when the state has
	/// it, its lock is open and its cost can be paid; it is done through the command service.
	/// </summary>
	public partial class ItemFacade : BaseFacade
	{
		protected IItemService ItemService { get; set; }

		protected IItemService RackService { get; set; }

		protected IStateService StateService { get; set; }

		protected ILockService LockService { get; set; }

		protected ITradeService TradeService { get; set; }

		protected ICommandService CommandService { get; set; }

		#region Items

		/// <summary>
		/// A placed item, or else a rack item; null for an unknown id.
		/// </summary>
		public Item GetItem (int id)
		{
			return ItemService.GetItem (id) ?? (RackService != null ? RackService.GetItem (id) : null);
		}

		public int GetItemCode (int id)
		{
			return GetItem (id).Code;
		}

		public ItemDefinition GetItemDefinition (int code)
		{
			return SettingsModel.Instance.GetSettings<ItemSettings> ().GetItemDefinition (code);
		}

		public ItemDefinition GetItemDefinitionById (int id)
		{
			return GetItem (id).Definition;
		}

		public bool ExistsItemDefinition (int code)
		{
			return SettingsModel.Instance.GetSettings<ItemSettings> ().ExistsItemDefinition (code);
		}

		public IList<ItemDefinition> GetItemDefinitionsByTag (string tag)
		{
			return SettingsModel.Instance.GetSettings<ItemSettings> ().GetItemsByTag (tag);
		}

		/// <summary>
		/// The placed items of every grid with the tag.
		/// </summary>
		public IList<Item> GetItemsWithTag (string tag)
		{
			return ItemService.GetItemsByTag (tag);
		}

		#endregion

		#region States

		public IStatefulStateDefinition GetCurrentState (int id)
		{
			IStateful stateful = GetItem (id).GetCapability<IStateful> ();
			return stateful != null ? stateful.LastKnownState : null;
		}

		public int GetCurrentStateId (int id)
		{
			return GetCurrentState (id).Id;
		}

		public string GetCurrentStateName (int id)
		{
			return GetCurrentStateName (GetItem (id));
		}

		/// <summary>
		/// Null for an item with no states.
		/// </summary>
		public string GetCurrentStateName (Item item)
		{
			IStateful stateful = item.GetCapability<IStateful> ();
			return stateful != null ? stateful.LastKnownState.Name : null;
		}

		/// <summary>
		/// The state's name before its parameter: "Producing" for "Producing-5100-2".
		/// </summary>
		public string GetCurrentBaseStateName (int id)
		{
			string name = GetCurrentStateName (id);
			int dash = name != null ? name.IndexOf ('-') : -1;
			return dash < 0 ? name : name.Substring (0, dash);
		}

		/// <summary>
		/// The state's parameter after its name: "5100-2" for "Producing-5100-2"; null when it
		/// has none.
		/// </summary>
		public string GetCurrentSufixStateName (int id)
		{
			string name = GetCurrentStateName (id);
			int dash = name != null ? name.IndexOf ('-') : -1;
			return dash < 0 ? null : name.Substring (dash + 1);
		}

		/// <summary>
		/// Whether the item's states include one of that name.
		/// </summary>
		public bool HasState (int id, string stateName)
		{
			StatefulDefinition stateful = GetItem (id).GetCapability<StatefulDefinition> ();
			return stateful != null && stateful.GetState (stateName) != null;
		}

		/// <summary>
		/// Whether the item's states include one whose name starts with that text.
		/// </summary>
		public bool HasStateLike (int id, string stateName)
		{
			StatefulDefinition stateful = GetItem (id).GetCapability<StatefulDefinition> ();
			if (stateful != null) {
				foreach (IStatefulStateDefinition state in stateful.GetStates ()) {
					if (state.Name.StartsWith (stateName)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Whether some state of the definition has the action.
		/// </summary>
		public bool HasAction (ItemDefinition definition, string action)
		{
			StatefulDefinition stateful = definition.GetCapability<StatefulDefinition> ();
			if (stateful != null) {
				foreach (IStatefulStateDefinition state in stateful.GetStates ()) {
					if (state.HasAction (action)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the item's current state has the action.
		/// </summary>
		public bool HasActionState (int id, string action)
		{
			IStatefulStateDefinition state = GetCurrentState (id);
			return state != null && state.HasAction (action);
		}

		public Dictionary<string, IStateActionDefinition> GetCurrentStateActions (int id)
		{
			IStatefulStateDefinition state = GetCurrentState (id);
			return state != null ? state.GetActions () : new Dictionary<string, IStateActionDefinition> ();
		}

		public Dictionary<string, IStateActionDefinition> GetStateActionsByCode (int code, string stateName)
		{
			StatefulDefinition stateful = GetItemDefinition (code).GetCapability<StatefulDefinition> ();
			IStatefulStateDefinition state = stateful != null ? stateful.GetState (stateName) : null;
			return state != null ? state.GetActions () : new Dictionary<string, IStateActionDefinition> ();
		}

		/// <summary>
		/// The seconds the item spends in the state before moving on by itself.
		/// </summary>
		public int StateTransitionTimeById (int id, string stateName)
		{
			return StateService.GetTransitionTime (GetItemDefinitionById (id), stateName);
		}

		public int StateTransitionTimeByCode (int code, string stateName)
		{
			return StateService.GetTransitionTime (GetItemDefinition (code), stateName);
		}

		/// <summary>
		/// The seconds the item has been in its current state.
		/// </summary>
		public int StateElapsedTime (int id)
		{
			IStateful stateful = GetItem (id).GetCapability<IStateful> ();
			return stateful != null ? (int)(DateTimeHelper.Current () - stateful.Since).TotalSeconds : 0;
		}

		#endregion

		#region Interactions

		public ICanDoItResult CanInteract (int id, string action)
		{
			return CanInteract (id, action, new OperationFlag[0]);
		}

		/// <summary>
		/// A LockedResult when the action's lock is shut; not done when the item's state has no
		/// such action, its cost cannot be paid or what it gives has no room.
		/// </summary>
		public ICanDoItResult CanInteract (int id, string action, params OperationFlag[] flags)
		{
			Item item = StateService.UpdateToCurrentState (GetItem (id));
			IStateful stateful = item.GetCapability<IStateful> ();
			IStateActionDefinition actionDefinition = stateful != null ? stateful.LastKnownState.GetAction (action) : null;
			if (actionDefinition == null || actionDefinition.IsInternal) {
				return CanDoItResult.NotDone;
			}
			IOperationContext context = new BasicOperationContext (flags);
			context.Put ("item", item);
			ICanDoItResult locked = CheckLock (actionDefinition.Lock, context);
			if (!locked.Success) {
				return locked;
			}
			ICanDoItResult requirements = actionDefinition.Cost != null ? FindRequirements (actionDefinition.Cost, context) : CanDoItResult.Done;
			return requirements.Success && actionDefinition.Reward != null ? FindRoom (actionDefinition.Reward) : requirements;
		}

		/// <summary>
		/// Whether what the action gives has room where it is kept.
		/// </summary>
		protected virtual ICanDoItResult FindRoom (ITradeValue reward)
		{
			return CanDoItResult.Done;
		}

		/// <summary>
		/// A LockedResult with the conditions not met when the lock is shut.
		/// </summary>
		protected ICanDoItResult CheckLock (Lock lockObject, IOperationContext context)
		{
			if (LockService.CheckLock (lockObject, context)) {
				return CanDoItResult.Done;
			}
			var unaccomplished = new List<IUnlockCondition> ();
			foreach (IUnlockCondition condition in lockObject.GetUnlockConditions ()) {
				if (!LockService.CheckCondition (condition, context)) {
					unaccomplished.Add (condition);
				}
			}
			return new LockedResult (lockObject, unaccomplished);
		}

		/// <summary>
		/// Whether the cost can be paid; not done when some part of it is missing.
		/// </summary>
		protected virtual ICanDoItResult FindRequirements (ITradeValue cost, IOperationContext context)
		{
			foreach (CostStatus status in TradeService.GetCostsStatus (cost, context)) {
				if (!status.IsMet) {
					return CanDoItResult.NotDone;
				}
			}
			return CanDoItResult.Done;
		}

		/// <summary>
		/// Told when an interaction cannot be done for what is missing; retry runs it again once
		/// it has been got, cancel gives it up.
		/// </summary>
		protected virtual void NotifyMissingRequirements (ICanDoItResult result, AbstractPostponementCommandDelegate retry, AbstractPostponementCommandDelegate cancel)
		{
		}

		/// <summary>
		/// When what it costs is missing, the player is told, as by the postponed form.
		/// </summary>
		public InteractResult TryInteract (int id, string action)
		{
			return TryInteract (id, action, (AbstractPostponementCommandDelegate)null, null);
		}

		public InteractResult TryInteract (int id, string action, params OperationFlag[] flags)
		{
			ICanDoItResult result = CanInteract (id, action, flags);
			if (!result.Success) {
				return new InteractResult (result);
			}
			return new InteractResult (result, CommandService.ItemInteract (id, action, flags));
		}

		public InteractResult TryInteract (Item item, string action, params OperationFlag[] flags)
		{
			return TryInteract (item.Id, action, flags);
		}

		/// <summary>
		/// Tells the callback whether it was done.
		/// </summary>
		public void TryInteract (int id, string action, Action<bool> callback)
		{
			InteractResult result = TryInteract (id, action);
			if (callback != null) {
				callback (result.Success);
			}
		}

		/// <summary>
		/// When what it costs is missing, the player is told; once it is got the interaction runs
		/// again and then the postponed command: done, or, if it still fails, not done.
		/// </summary>
		public InteractResult TryInteract (int id, string action, AbstractPostponementCommandDelegate postponement,
			AbstractPostponementCommandDelegate failurePostponement)
		{
			return TryInteract (id, action, postponement, failurePostponement, new OperationFlag[0]);
		}

		/// <summary>
		/// The retry pays what is missing (PayBribe) and comes back here: what it still lacks
		/// (the gems) is told in turn.
		/// </summary>
		private InteractResult TryInteract (int id, string action, AbstractPostponementCommandDelegate postponement,
			AbstractPostponementCommandDelegate failurePostponement, OperationFlag[] flags)
		{
			InteractResult result = TryInteract (id, action, flags);
			if (!result.Success && !(result.CanInteractResult is LockedResult)) {
				var retry = new InteractPostponementCommandDelegate ((item, name, retryFlags) => TryInteract (item.Id, name, postponement, failurePostponement, retryFlags),
					GetItem (id), action, postponement, failurePostponement, OperationFlag.PayBribe);
				NotifyMissingRequirements (result.CanInteractResult, retry, failurePostponement);
			}
			return result;
		}

		#endregion
	}
}
