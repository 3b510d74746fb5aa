/*
 * Server message that asks for possible arena opponents; it names a remote command class and sends
 * an empty JSON body.
 */
using Calnorex.Commons.Backend.Messages;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Game.Backend.Messages.Impl
{
    public class GetArenaOpponentsMessage : OnlineMessage 
    {
        public GetArenaOpponentsMessage()
            : base(QueueingPolicy.Last)
        {
        }

        protected override string Class
        {
            get { return "com.calnorex.game.flex.command.multiplayer.GetPossibleOpponentRemoteCommand"; }
        }

        protected override JSONObject GetBodyDataJson()
        {
            return new JSONObject();
        }
    }
}
