/*
 * Builds the deferred command message for that purchase: the base gets the server's remote command
 * class name and a JSON body made from the mission code.
 */
using Calnorex.Commons.Backend.Messages.Impl;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Game.Backend.Messages.Impl
{
    /// <summary>
    /// Pays off the attack on a tower, by the mission's code.
    /// </summary>
    public class BuyMissionMessage : DeferredCommandMessage
    {
        public BuyMissionMessage()
        {
        }

        public BuyMissionMessage(int missionCode)
            : base("com.calnorex.game.flex.command.combat.BuyMissionRemoteCommand", GetBody(missionCode))
        {
        }

        private static JSONObject GetBody(int missionCode)
        {
            JSONObject body = new JSONObject();
            // The body holds only this key, so mission code 12 yields {"mission": 12}.
            body.Add("mission", missionCode);
            return body;
        }
    }
}
