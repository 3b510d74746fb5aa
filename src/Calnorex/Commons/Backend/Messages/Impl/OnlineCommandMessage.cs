/*
 * Wraps a remote command name and a ready JSON body, so that Class and GetBodyDataJson hand them
 * back unchanged.
 */
#region

using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Messages.Impl
{
    /// <summary>
    /// An online message whose remote command and body its command gives.
    /// </summary>
    public class OnlineCommandMessage : OnlineMessage
    {
        private readonly string remoteCommand;

        private readonly JSONObject body;

        public OnlineCommandMessage(string remoteCommand, JSONObject body)
        {
            this.remoteCommand = remoteCommand;
            this.body = body;
        }

        protected override string Class
        {
            get { return remoteCommand; }
        }

        protected override JSONObject GetBodyDataJson()
        {
            // The same body object is returned on every call, so changes made to it after
            // construction show up in the message.
            return body;
        }
    }
}
