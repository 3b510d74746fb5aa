namespace Calnorex.Commons.Backend.Messages
{
    using System;
    using System.Collections.Generic;
    using Calnorex.Commons.Backend.Messages.Buffers;

    /// <summary>
    /// The online messages in the order of their policies, and the deferred ones in the message
    /// buffer, in the order they were added. Online messages handed out by NextOnlineMessages wait
    /// for their answer at the head of the queue, and no message is put before them.
    /// </summary>
    public class MessageQueue : IMessageQueue
    {
        private readonly List<IOnlineMessage> onlineMessages = new List<IOnlineMessage>();

        private int onlineReadSize;

        public MessageQueue()
        {
            FailFast = true;
        }

        protected IMessageBuffer MessageBuffer { get; set; }

        /// <summary>
        /// When set, online messages fail at once on a connection error instead of waiting for
        /// the connection to come back.
        /// </summary>
        public bool FailFast { get; set; }

        public int Count
        {
            get { return OnlineCount + DeferredCount; }
        }

        public int OnlineCount
        {
            get { return onlineMessages.Count; }
        }

        public int DeferredCount
        {
            get { return MessageBuffer.Count; }
        }

        public int? DeferredReadSize
        {
            get { return MessageBuffer.ReadSize; }
        }

        public Version Version
        {
            get { return MessageBuffer.Version; }
        }

        public bool HasNextOnlineMessages()
        {
            return onlineMessages.Count > 0;
        }

        public IEnumerable<IOnlineMessage> NextOnlineMessages(int maxAmount)
        {
            onlineReadSize = Math.Min(maxAmount, onlineMessages.Count);
            return onlineMessages.GetRange(0, onlineReadSize);
        }

        public void RemoveOnlineMessages(int amount)
        {
            onlineMessages.RemoveRange(0, Math.Min(amount, onlineMessages.Count));
            onlineReadSize = 0;
        }

        public bool HasNextDeferredMessages()
        {
            return MessageBuffer.Count > 0;
        }

        public IEnumerable<IDeferredMessage> NextDeferredMessages(int maxAmount)
        {
            return MessageBuffer.Get(maxAmount);
        }

        public void RemoveDeferredMessages(int amount)
        {
            MessageBuffer.Remove(amount);
        }

        public IEnumerable<IOnlineMessage> AllOnlineMessages()
        {
            return new List<IOnlineMessage>(onlineMessages);
        }

        public void ClearOnlineMessages()
        {
            onlineMessages.Clear();
            onlineReadSize = 0;
        }

        public void Clear()
        {
            ClearOnlineMessages();
            MessageBuffer.Clear();
        }

        /// <summary>
        /// A First message goes right after the messages waiting for their answer; a FirstIfAble
        /// one also after the First and FirstIfAble messages already waiting to be sent.
        /// </summary>
        public void Add(IMessage message)
        {
            IOnlineMessage online = message as IOnlineMessage;
            if (online == null)
            {
                MessageBuffer.Add((IDeferredMessage)message);
                return;
            }
            int index = onlineMessages.Count;
            if (online.Policy != QueueingPolicy.Last)
            {
                index = onlineReadSize;
                while (online.Policy == QueueingPolicy.FirstIfAble && index < onlineMessages.Count && onlineMessages[index].Policy != QueueingPolicy.Last)
                {
                    index++;
                }
            }
            onlineMessages.Insert(index, online);
        }
    }
}
