/*
 * Fetches the player's notices from the server with an empty request body, turns the response into
 * Notice objects, saves them through the notice service and returns them in the result. The class
 * defines no Execute; all its work happens when the response is processed.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Models.Flags;
using Calnorex.Commons.Models.Notices;
using Calnorex.Commons.Services.Notices;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Asks the server for the player's notices and keeps them.
    /// </summary>
    public class GetNoticesCommand : OnlineCommand
    {
        private INoticeService NoticeService { get; set; }

        protected override OnlineMessage CreateCustomMessage()
        {
            return new OnlineCommandMessage("com.calnorex.game.flex.command.notice.GetNoticesRemoteCommand", new JSONObject());
        }

        /// <summary>
        /// The notices come as {"notices": [{"id", "type", "flags", "info": {...}}]} in the data;
        /// with none, the result has no "notices".
        /// </summary>
        protected override OperationResult ProcessResponse(JSONValue response)
        {
            var info = new Dictionary<string, object>();
            JSONObject data = response.Obj.GetObject("data");
            // A missing data object or notices array leaves info empty. An empty array still saves
            // an empty list and returns it under notices.
            JSONArray noticesJson = data == null ? null : data.GetArray("notices");
            if (noticesJson != null)
            {
                var notices = new List<Notice>();
                foreach (JSONValue noticeJson in noticesJson)
                {
                    JSONObject json = noticeJson.Obj;
                    // Each notice reads its id and flags as longs, with the flags wrapped in a
                    // BitmaskFlagSet and its info object mapped by JSONHelper.Map.
                    notices.Add(new Notice(json.GetLong("id"), json.GetInteger("type"), new BitmaskFlagSet(json.GetLong("flags")), JSONHelper.Map(json.GetObject("info"))));
                }
                NoticeService.SaveNotices(notices);
                info["notices"] = notices;
            }
            return new OperationResult(info);
        }
    }
}
