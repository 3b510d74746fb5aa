using System.Collections.Generic;
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Commons.Backend.Commands.Impl
{
    /// <summary>
    /// Asks the server for the switches it sets for the player, and keeps them.
    /// </summary>
    public class GetSwitchesCommand : OnlineCommand
    {
        private ISwitchService SwitchService { get; set; }

        protected override OnlineMessage CreateCustomMessage()
        {
            return new OnlineCommandMessage("com.calnorex.game.flex.command.config.GetSwitchesRemoteCommand", new JSONObject());
        }

        /// <summary>
        /// The switches come as {"switches": {name: on}} in the data; none leave the kept ones.
        /// </summary>
        protected override OperationResult ProcessResponse(JSONValue response)
        {
            JSONObject data = response.Obj.GetObject("data");
            JSONObject switchesJson = data == null ? null : data.GetObject("switches");
            var switches = new Dictionary<string, bool>();
            if (switchesJson != null)
            {
                foreach (string name in switchesJson.Keys)
                {
                    switches[name] = switchesJson.GetBoolean(name);
                }
                SwitchService.SaveSwitches(switches);
            }
            return new OperationResult(new Dictionary<string, object> { { "switches", switches } });
        }
    }
}
