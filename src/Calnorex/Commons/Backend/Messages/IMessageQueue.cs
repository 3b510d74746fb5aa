/*
 * Queue that holds online and deferred messages side by side, with a version and a fail-fast flag.
 * Each kind is read in batches with its Next method and dropped with its matching Remove call.
 */
namespace Calnorex.Commons.Backend.Messages
{
    using System.Collections.Generic;

    public interface IMessageQueue
    {
        bool FailFast { get; set; }

        int Count { get; }

        int OnlineCount { get; }

        int DeferredCount { get; }

        int? DeferredReadSize { get; }

        System.Version Version { get; }

        bool HasNextOnlineMessages();

        IEnumerable<IOnlineMessage> NextOnlineMessages(int maxAmount);

        void RemoveOnlineMessages(int amount);

        bool HasNextDeferredMessages();

        IEnumerable<IDeferredMessage> NextDeferredMessages(int maxAmount);

        void RemoveDeferredMessages(int amount);

        IEnumerable<IOnlineMessage> AllOnlineMessages();

        void ClearOnlineMessages();

        void Clear();

        /// <summary>
        /// The parameter type admits both online and deferred messages.
        /// </summary>
        void Add(IMessage message);
    }
}
