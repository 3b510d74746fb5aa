/*
 * Starts a session, sending a force flag in the body and, when given, the language and gaming
 * stats in the header.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Commons.Models.Gaming;
    using Calnorex.Commons.Contexts;

    public class InitMessage : OnlineMessage {
        private bool force;
        private String language;
        private GamingStats gamingStats;

        public InitMessage(bool force, String language, GamingStats gamingStats) {
            this.force = force;
            this.language = language;
            this.gamingStats = gamingStats;
        }

        protected override String Class {
            get {
                return "com.calnorex.game.flex.command.InitRemoteCommand";
            }
        }

        /// <summary>
        /// Adds "la" and "gps" to the base header, each only when its value is non-null. Passing
        /// null therefore omits the key rather than sending a null.
        /// </summary>
        protected override JSONObject GetHeaderDataJson() {
            JSONObject json = base.GetHeaderDataJson();
            if (language != null) {
                json.Add("la", language);
            }

            if (gamingStats != null) {
                json.Add("gps", JSONHelper.GetJSON(gamingStats));
            }

            return json;
        }

        protected override JSONObject GetBodyDataJson() {
            JSONObject res = new JSONObject();
            // The force flag is always present, including when it is false.
            res.Add("force", force);
            return res;
        }
    }
}
