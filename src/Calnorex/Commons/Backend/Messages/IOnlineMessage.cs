#region

using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Messages
{
    /// <summary>
    /// Delegate forms of IOnlineMessage.OnSuccess and OnError.
    /// </summary>
    public delegate void SuccessCallback(JSONValue response);

    public delegate void ErrorCallback(string errorCode, string errorMessage);

    /// <summary>
    /// Controls where a new online message is inserted in the queue.
    /// </summary>
    public enum QueueingPolicy
    {
        /// <summary>
        /// All messages are FIFO queued.
        /// </summary>
        Last,

        /// <summary>
        /// Messages of this kind will be put closest to the first position
        /// as as it's not waiting for a response.
        /// </summary>
        FirstIfAble,

        /// <summary>
        /// To be used for messages that needs priority in the queue.
        /// </summary>
        First
    }

    public interface IOnlineMessage : IMessage
    {
        /// <summary>
        /// Read-only, so a message cannot change its queueing rule once built.
        /// </summary>
        QueueingPolicy Policy { get; }

        void OnSuccess(JSONValue response);

        /// <summary>
        /// Errors arrive as a code string and a message string, not as an exception.
        /// </summary>
        void OnError(string errorCode, string errorMessage);
    }
}
