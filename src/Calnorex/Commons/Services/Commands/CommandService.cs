/*
 * Every public operation fetches a fresh command object from Context.Instance, copies its
 * arguments onto it and hands it to one of the two Execute methods. Deferred commands run locally,
 * and their message goes to MessageBroker only on success, so a failed or throwing operation never
 * reaches the server. Online commands are stamped and sent with no local run, and their answer
 * arrives through the Callback assigned before sending. Several public pairs differ only by one
 * flag passed to a shared private helper. Mutable inputs such as attribute dictionaries and key
 * arrays are copied before they are stored on the command.
 */
using System;
using System.Collections.Generic;
using log4net;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Commands.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Daemons.Backend;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Services.Commands
{
    /// <summary>
    /// Runs the player's operations as commands fetched fresh from Context.Instance: a deferred
    /// command runs at once and its message is queued for the server, an online command's message
    /// is queued and its result reaches its callback when the server answers. The notice and goal
    /// commands are fetched by their context ids.
    /// </summary>
    public class CommandService : ICommandService
    {
        /// <summary>
        /// The logger is named after the runtime type, so a subclass logs under its own name.
        /// </summary>
        protected readonly ILog log;

        public CommandService()
        {
            log = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// Must be assigned before any command is executed, because both Execute methods send
        /// through it.
        /// </summary>
        protected IMessageBroker MessageBroker { get; set; }

        /// <summary>
        /// The message is queued only when the command succeeds; a command that throws fails with
        /// the error code "local". The costs and rewards the operation left in its context become
        /// the result's Costs and Rewards.
        /// </summary>
        protected OperationResult Execute(DeferredCommand command)
        {
            // Set before the command runs, so Execute and GetMessage both see the time of this
            // call.
            command.ExecutionTime = DateTimeHelper.ExecutionTime();
            OperationResult result;
            try
            {
                result = command.Execute();
            }
            catch (Exception e)
            {
                log.Error("Command " + command.GetType().Name + " failed", e);
                // Returns at once, so a throwing command sends no message; the failure carries the
                // exception's Message.
                return new OperationResult("local", e.Message);
            }
            if (result.Success)
            {
                // A Costs or Rewards the command already set is kept; the "costs" and "rewards"
                // entries are read only when these are null.
                result.Costs = result.Costs ?? result.Get<IEnumerable<ITradeValue>>("costs");
                result.Rewards = result.Rewards ?? result.Get<IEnumerable<ITradeValue>>("rewards");
                // Sent only after a successful run, and only after Costs and Rewards have been
                // filled in.
                MessageBroker.Send(command.GetMessage());
            }
            return result;
        }

        protected void Execute(OnlineCommand command)
        {
            command.ExecutionTime = DateTimeHelper.ExecutionTime();
            // Nothing runs locally and nothing is returned, so Callback has to be assigned before
            // this call, as GetNotices and GetSwitches do.
            MessageBroker.Send(command.GetMessage());
        }

        public void GetNotices(Action<OperationResult> callback)
        {
            var command = Context.Instance.GetObject<OnlineCommand>("getNoticesCommand");
            command.Callback = callback;
            Execute(command);
        }

        public void GetSwitches(Action<OperationResult> callback)
        {
            var command = Context.Instance.GetObject<GetSwitchesCommand>();
            command.Callback = callback;
            Execute(command);
        }

        public OperationResult BuyItem(int code, string buyMethod, OperationFlag[] flags)
        {
            // Code, BuyMethod and Flags are copied onto the command exactly as given.
            var command = Context.Instance.GetObject<BuyItemCommand>();
            command.Code = code;
            command.BuyMethod = buyMethod;
            command.Flags = flags;
            return Execute(command);
        }

        public OperationResult BuyAndPlaceItem(int code, TilePosition position, string buyMethod, OperationFlag[] flags)
        {
            var command = Context.Instance.GetObject<PlaceItemCommand>();
            command.Code = code;
            command.Position = position.Clone();
            command.BuyMethod = buyMethod;
            command.Flags = flags;
            return Execute(command);
        }

        public OperationResult BuyAndStockItem(int code, int quantity, string buyMethod, OperationFlag[] flags)
        {
            return BuyStockedItems(code, quantity, buyMethod, flags, false);
        }

        public OperationResult BuyAndConsumeItem(int code, int quantity, string buyMethod, OperationFlag[] flags)
        {
            return BuyStockedItems(code, quantity, buyMethod, flags, true);
        }

        /// <summary>
        /// Shared by BuyAndStockItem, which passes consume false, and BuyAndConsumeItem, which
        /// passes true; both use the same command type.
        /// </summary>
        private OperationResult BuyStockedItems(int code, int quantity, string buyMethod, OperationFlag[] flags, bool consume)
        {
            var command = Context.Instance.GetObject<BuyStockedItemsCommand>();
            command.Code = code;
            command.Quantity = quantity;
            command.BuyMethod = buyMethod;
            command.Flags = flags;
            command.Consume = consume;
            return Execute(command);
        }

        public OperationResult BuyGoalTask(int goalCode, int taskCode, string buyMethod, OperationFlag[] flags)
        {
            // There is no typed command here, so the parameters go in by name, and a misspelt name
            // is not caught at compile time.
            var command = Context.Instance.GetObject<DeferredCommand>("buyGoalTaskCommand");
            command.SetParameter("GoalCode", goalCode);
            command.SetParameter("TaskCode", taskCode);
            command.SetParameter("BuyMethod", buyMethod);
            command.SetParameter("Flags", flags);
            return Execute(command);
        }

        public OperationResult BuyUnlock(int lockId, string buyMethod, OperationFlag[] flags)
        {
            // LockId names the lock to buy open with the given method and flags.
            var command = Context.Instance.GetObject<BuyUnlockCommand>();
            command.LockId = lockId;
            command.BuyMethod = buyMethod;
            command.Flags = flags;
            return Execute(command);
        }

        public OperationResult ConsumeStockedItem(int itemCode, int amount)
        {
            return SpendStockedItems(itemCode, amount, false);
        }

        public OperationResult SellStockedItem(int itemCode, int quantity)
        {
            return SpendStockedItems(itemCode, quantity, true);
        }

        /// <summary>
        /// sell false consumes and true sells, so SellStockedItem(7, 3) sets Code 7, Quantity 3 and
        /// Sell true.
        /// </summary>
        private OperationResult SpendStockedItems(int code, int quantity, bool sell)
        {
            var command = Context.Instance.GetObject<SpendStockedItemsCommand>();
            command.Code = code;
            command.Quantity = quantity;
            command.Sell = sell;
            return Execute(command);
        }

        public OperationResult ItemInteract(int itemId, string action, OperationFlag[] flags)
        {
            // Acts on a placed item by its id, not by its item code.
            var command = Context.Instance.GetObject<ItemInteractCommand>();
            command.ItemId = itemId;
            command.Action = action;
            command.Flags = flags;
            return Execute(command);
        }

        public OperationResult MoveItem(int itemId, TilePosition to)
        {
            return MoveItem(itemId, to, false);
        }

        public OperationResult MoveItemStack(int itemId, TilePosition to)
        {
            return MoveItem(itemId, to, true);
        }

        /// <summary>
        /// MoveItem and MoveItemStack differ only in the Stack flag.
        /// </summary>
        private OperationResult MoveItem(int itemId, TilePosition to, bool stack)
        {
            var command = Context.Instance.GetObject<MoveItemCommand>();
            command.ItemId = itemId;
            command.To = to.Clone();
            command.Stack = stack;
            return Execute(command);
        }

        /// <summary>
        /// Uses the same command as BuyAndPlaceItem, but BuyMethod and Flags are left as the
        /// fetched command holds them.
        /// </summary>
        public OperationResult PlaceStockedItem(int code, TilePosition position)
        {
            var command = Context.Instance.GetObject<PlaceItemCommand>();
            command.Code = code;
            command.Position = position.Clone();
            return Execute(command);
        }

        public OperationResult StockPlacedItem(int itemId)
        {
            return RemoveItem(itemId, false);
        }

        public OperationResult SellPlacedItem(int itemId)
        {
            return RemoveItem(itemId, true);
        }

        /// <summary>
        /// StockPlacedItem passes sell false and SellPlacedItem passes true, both with the same
        /// command type.
        /// </summary>
        private OperationResult RemoveItem(int itemId, bool sell)
        {
            var command = Context.Instance.GetObject<RemoveItemCommand>();
            command.ItemId = itemId;
            command.Sell = sell;
            return Execute(command);
        }

        public OperationResult ShowGoal(int goalCode)
        {
            return Goal(goalCode, false);
        }

        public OperationResult CollectGoal(int goalCode)
        {
            return Goal(goalCode, true);
        }

        /// <summary>
        /// ShowGoal and CollectGoal share the "goalCommand" object and are told apart only by the
        /// Collect parameter.
        /// </summary>
        private OperationResult Goal(int goalCode, bool collect)
        {
            var command = Context.Instance.GetObject<DeferredCommand>("goalCommand");
            command.SetParameter("GoalCode", goalCode);
            command.SetParameter("Collect", collect);
            return Execute(command);
        }

        public OperationResult IncrementCounter(int code)
        {
            return Counter(code, 1, true);
        }

        public OperationResult DecrementCounter(int code)
        {
            return Counter(code, -1, true);
        }

        public OperationResult SetCounter(int code, int value)
        {
            return Counter(code, value, false);
        }

        /// <summary>
        /// Increment and Decrement pass 1 and -1 with add true, while SetCounter passes its value
        /// with add false, so SetCounter(5, 10) sends Code 5, Value 10 and Add false.
        /// </summary>
        private OperationResult Counter(int code, int value, bool add)
        {
            var command = Context.Instance.GetObject<CounterCommand>();
            command.Code = code;
            command.Value = value;
            command.Add = add;
            return Execute(command);
        }

        /// <summary>
        /// claimRewards stays false unless the caller asks for it.
        /// </summary>
        public OperationResult ReadNotice(long id, bool claimRewards = false)
        {
            var command = Context.Instance.GetObject<DeferredCommand>("readNoticeCommand");
            command.SetParameter("Id", id);
            command.SetParameter("ClaimRewards", claimRewards);
            return Execute(command);
        }

        public OperationResult SetAttribute(int itemId, string key, string value)
        {
            // A single pair takes the same path as several, as a one-entry dictionary.
            return SetAttributes(itemId, new Dictionary<string, string> { { key, value } });
        }

        public OperationResult SetAttributes(int itemId, Dictionary<string, string> attributes)
        {
            // The dictionary is copied, so later changes by the caller don't reach the command; a
            // null dictionary makes the constructor throw before Execute runs.
            return Attributes(itemId, new Dictionary<string, string>(attributes), null);
        }

        public OperationResult ResetAttributes(int itemId, string[] keys)
        {
            // Array.Clone makes a shallow copy for the command; a null keys array throws here,
            // outside Execute's catch.
            return Attributes(itemId, null, (string[])keys.Clone());
        }

        public OperationResult ClearAttributes(int itemId)
        {
            return Attributes(itemId, null, null);
        }

        /// <summary>
        /// Each caller fills only one shape: attributes only to set, keys only to reset, or both
        /// null to clear.
        /// </summary>
        private OperationResult Attributes(int itemId, Dictionary<string, string> attributes, string[] keys)
        {
            var command = Context.Instance.GetObject<AttributesCommand>();
            command.ItemId = itemId;
            command.Attributes = attributes;
            command.Keys = keys;
            return Execute(command);
        }
    }
}
