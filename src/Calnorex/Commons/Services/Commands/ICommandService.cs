/*
 * Command surface for player operations, each returning an OperationResult. It covers buying items
 * in several forms plus goal tasks and unlocks, and moving, placing, stocking and selling items.
 * It also handles showing and collecting goals, counters, notices and item attributes. Notices and
 * switches come back through callbacks instead of return values. Buy commands take a buy method
 * name and operation flags.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Grids;

namespace Calnorex.Commons.Services.Commands
{
    public interface ICommandService
    {
        void GetNotices(System.Action<OperationResult> callback);

        void GetSwitches(System.Action<OperationResult> callback);

        OperationResult BuyItem(int code, string buyMethod, OperationFlag[] flags);

        OperationResult BuyAndPlaceItem(int code, TilePosition position, string buyMethod, OperationFlag[] flags);

        /// <summary>
        /// Stock and consume buys take a quantity, while the place buy takes a tile position
        /// instead.
        /// </summary>
        OperationResult BuyAndStockItem(int code, int quantity, string buyMethod, OperationFlag[] flags);

        OperationResult BuyAndConsumeItem(int code, int quantity, string buyMethod, OperationFlag[] flags);

        OperationResult BuyGoalTask(int goalCode, int taskCode, string buyMethod, OperationFlag[] flags);

        OperationResult BuyUnlock(int lockId, string buyMethod, OperationFlag[] flags);

        OperationResult ConsumeStockedItem(int itemCode, int amount);

        OperationResult ItemInteract(int itemId, string action, OperationFlag[] flags);
        
        OperationResult MoveItem(int itemId, TilePosition to);

        OperationResult MoveItemStack(int itemId, TilePosition to);

        OperationResult PlaceStockedItem(int code, TilePosition position);

        OperationResult StockPlacedItem(int itemId);

        OperationResult SellPlacedItem(int itemId);

        OperationResult SellStockedItem(int itemCode, int quantity);

        OperationResult ShowGoal(int goalCode);

        OperationResult CollectGoal(int goalCode);

        /// <summary>
        /// Counter commands address counters by code like ICounterService; increment and decrement
        /// take no amount.
        /// </summary>
        OperationResult IncrementCounter(int code);

        OperationResult DecrementCounter(int code);

        OperationResult SetCounter(int code, int value);

        /// <summary>
        /// claimRewards records whether the user accepted the notice and takes its rewards.
        /// </summary>
        OperationResult ReadNotice(long id, bool claimRewards = false);

        /// <summary>
        /// Attribute commands take the same arguments as IAttributeService but return an
        /// OperationResult.
        /// </summary>
        OperationResult SetAttribute(int itemId, string key, string value);

        OperationResult SetAttributes(int itemId, Dictionary<string, string> attributes);

        OperationResult ResetAttributes(int itemId, string[] keys);

        OperationResult ClearAttributes(int itemId);
    }
}
