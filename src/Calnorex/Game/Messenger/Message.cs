using System;

namespace Calnorex.Game.Messenger
{
    /// <summary>
    /// Immutable once built; Data is untyped, so its meaning depends on Type.
    /// </summary>
    public class Message
    {
        public Message(MessageType type, object sender, object data)
        {
            this.Type = type;
            this.Sender = sender;
            this.Data = data;
        }

        /// <summary>
        /// Type of the message.
        /// </summary>
        public MessageType Type { get; private set;}

        /// <summary>
        /// The message sender.
        /// </summary>
        public object Sender { get; private set; }

        /// <summary>
        /// The message data.
        /// </summary>
        public object Data { get; private set; }
    }
}
