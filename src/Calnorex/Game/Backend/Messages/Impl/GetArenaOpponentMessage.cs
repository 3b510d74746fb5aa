/*
 * Asks for an arena opponent, optionally a particular user's. It is built with QueueingPolicy.Last
 * and has only a JSON body.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Commons.Contexts;

    public class GetArenaOpponentMessage : OnlineMessage {
        private long? userId;

        public GetArenaOpponentMessage(long? userId) : base(QueueingPolicy.Last) {
            this.userId = userId;
        }
        
        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.multiplayer.GetOpponentRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();

            // With no userId the body is an empty JSON object, so the choice of opponent is left
            // to the receiver.
            if (userId.HasValue) {
                res.Add("userId", userId.Value);
            }

            return res;
        }
    }
}
