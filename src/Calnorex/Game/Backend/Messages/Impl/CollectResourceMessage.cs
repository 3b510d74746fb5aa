/*
 * Builds the collect request from a producer code by handing the command class name and a JSON
 * body to the base message.
 */
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Game.Backend.Messages.Impl
{
    /// <summary>
    /// Collects what a producer has made, by the producer's code.
    /// </summary>
    public class CollectResourceMessage : DeferredCommandMessage
    {
        public CollectResourceMessage()
        {
        }

        public CollectResourceMessage(int code)
            : base("com.calnorex.game.flex.command.CollectResourceRemoteCommand", GetBody(code))
        {
        }

        /// <summary>
        /// Static because it runs inside the base constructor call, before the instance exists.
        /// </summary>
        private static JSONObject GetBody(int code)
        {
            JSONObject body = new JSONObject();
            body.Add("code", code);
            return body;
        }
    }
}
