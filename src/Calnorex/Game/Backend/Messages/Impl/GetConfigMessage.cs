/*
 * Requests configuration, passing the language and gaming stats in the header instead of the body.
 * The body is always an empty JSON object.
 */
namespace Calnorex.Game.Backend.Messages.Impl {
    using System;
    using Calnorex.Commons.Models.Gaming;
    using Calnorex.Commons.Backend.Messages;
    using Calnorex.Commons.Utils.Json;
    using Calnorex.Commons.Contexts;
    using Calnorex.Game.Backend.Messages;

    public class GetConfigMessage : OnlineMessage {

        private String language;
        private GamingStats gamingStats;

        public GetConfigMessage(String language, GamingStats gamingStats) {
            this.language = language;
            this.gamingStats = gamingStats;
        }

        protected override String Class {
            get { return "com.calnorex.game.flex.command.config.GetConfigCommand"; }
        }

        /// <summary>
        /// Extends the base header, adding "la" and "gps" only when their values are non-null, so a
        /// null argument simply drops its key.
        /// </summary>
        protected override JSONObject GetHeaderDataJson() {
            JSONObject json = base.GetHeaderDataJson();
            if (language != null) {
                json.Add("la", language);
            }

            if (gamingStats != null) {
                // The stats object is converted to JSON by JSONHelper rather than added directly.
                json.Add("gps", JSONHelper.GetJSON(gamingStats));
            }

            return json;
        }

        protected override JSONObject GetBodyDataJson() {
            return new JSONObject();
        }
    }
}
