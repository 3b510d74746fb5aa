/*
 * Moves an Item through its states by action name and answers what an action costs, rewards, or is
 * locked by. Each PerformAction, PerformInternalAction and UpdateToCurrentState overload returns
 * an Item, so keep the returned object rather than assume the argument itself was changed. The
 * query methods work from an ItemDefinition and a state name rather than a live Item.
 * GetActionCost and GetActionReward return values typed as the requested ITradeValue subtype T.
 */
using System.Collections.Generic;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Locks;

namespace Calnorex.Commons.Services.States
{
	public interface IStateService
	{
		Item PerformAction (Item item, string action);

		Item PerformAction (Item item, string action, IOperationContext context);

		Item PerformInternalAction (Item item, string actionName);

		Item PerformInternalAction (Item item, string actionName, IOperationContext context);

		Item UpdateToCurrentState (Item item);

		Item UpdateToCurrentState (Item item, bool forceInit);

		Item UpdateToCurrentState (Item item, IOperationContext context);

		Item UpdateToCurrentState (Item item, bool forceInit, IOperationContext context);

		IEnumerable<T> GetActionCost<T> (ItemDefinition itemDefinition, string stateName, string actionName, IOperationContext context) where T : ITradeValue;

		IEnumerable<T> GetActionReward<T> (ItemDefinition itemDefinition, string stateName, string actionName, IOperationContext context) where T : ITradeValue;

		Lock GetActionLock (ItemDefinition itemDefinition, string stateName, string actionName);

		int GetTransitionTime (ItemDefinition itemDefinition, string stateName);
	}
}
