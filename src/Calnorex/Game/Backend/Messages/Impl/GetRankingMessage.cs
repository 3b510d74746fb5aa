namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Commons.Contexts;

    /// <summary>
    /// Requests a ranking, optionally for one tournament, and is queued with
    /// QueueingPolicy.FirstIfAble.
    /// </summary>
    public class GetRankingMessage : OnlineMessage {

        private Int32? tournamentId;
        private int previousSeasons;

        public GetRankingMessage(Int32? tournamentId, int previousSeasons) : base(QueueingPolicy.FirstIfAble) {
            this.tournamentId = tournamentId;
            this.previousSeasons = previousSeasons;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.multiplayer.GetMultiplayerRankingRemoteCommand";
            }
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            // The tournament id is added only when present, so a null id sends just the "week"
            // key.
            if (tournamentId.HasValue) {
                res.Add("tournamentId", tournamentId.Value);
            }
            // The number of previous seasons travels under the key "week".
            res.Add("week", previousSeasons);
            return res;
        }
    }
}
