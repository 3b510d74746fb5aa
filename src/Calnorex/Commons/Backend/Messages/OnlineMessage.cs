#region

using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Messages
{
    /// <summary>
    /// A message whose answer the client waits for: the broker hands the server's answer to
    /// OnSuccess, or the error to OnError, and these to the callbacks set by whoever sent it.
    /// </summary>
    public abstract class OnlineMessage : Message, IOnlineMessage
    {
        protected OnlineMessage() : this(QueueingPolicy.Last)
        {
        }

        protected OnlineMessage(QueueingPolicy policy)
        {
            Policy = policy;
        }

        public QueueingPolicy Policy { get; private set; }

        public SuccessCallback SuccessCallback { get; set; }

        public ErrorCallback ErrorCallback { get; set; }

        public void OnSuccess(JSONValue response)
        {
            if (SuccessCallback != null)
            {
                SuccessCallback(response);
            }
        }

        public void OnError(string errorCode, string errorMessage)
        {
            if (ErrorCallback != null)
            {
                ErrorCallback(errorCode, errorMessage);
            }
        }
    }
}
