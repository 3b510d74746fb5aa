/*
 * Sends the ids in ItemsIds to the server as an item-override request and rebuilds the items from
 * the reply. The reply's "data" object is keyed by item id. For each id found, it reads a code, a
 * tile position and an info map, builds an item through ItemFactory and stores it with
 * ItemService. The updated items go back under "items", and a reply without "data" yields an error
 * result.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Backend.Commands;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Utils.Json;
using Calnorex.Game.Backend.Messages.Impl;

namespace Calnorex.Game.Backend.Commands.Impl
{
    public class OverrideItemsCommand : OnlineCommand
    {
        #region Injection
        protected IItemService ItemService { get; set; }
        protected ItemFactory ItemFactory { get; set; }
        #endregion
        
        #region Parameters
        /// <summary>
        /// The same list is sent in the message and then used to look up each item in the reply, so
        /// it must stay unchanged until the response is processed.
        /// </summary>
        [Parameter] public IList<int> ItemsIds { get; set; }
        #endregion
        
        protected override OnlineMessage CreateCustomMessage()
        {
            var message = new OverrideItemsMessage(ItemsIds);
            return message;
        }
        
        protected override OperationResult ProcessResponse(JSONValue response)
        {
            var json = response.Obj.GetObject("data");
            if (json != null)
            {
                var updatedItems = new List<Item>(ItemsIds.Count);
                foreach (var itemId in ItemsIds)
                {
                    // Entries are keyed by the id's decimal text, so id 42 is looked up as "42".
                    var itemJson = json.GetObject(itemId.ToString());
                    if (itemJson != null)
                    {
                        var code = itemJson.GetInteger("code");

                        var position = JSONHelper.MapTilePosition(itemJson.GetObject("position"));
                        var extraInfo = JSONHelper.Map(itemJson.GetObject("info"));

                        var item = ItemFactory.CreateItem(itemId, code, position, extraInfo);
                        ItemService.UpdateItem(item);
                        updatedItems.Add(item);
                    }
                    else
                    {
                        // Ids absent from the reply are logged and skipped, so the "items" result
                        // can be shorter than ItemsIds.
                        log.WarnFormat("Item {0} not overrided because not available", itemId);
                    }
                }
                
                var result = new Dictionary<string, object> { { "items", updatedItems } };
                return new OperationResult(result);
            }
            // The error names the missing "data" key, and no item is updated in this case.
            return new OperationResult("data", "Missing items data");
        }
    }
}
