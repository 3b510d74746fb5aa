#region

using System;
using System.Collections.Generic;
using Calnorex.Commons.Profiles;

#endregion

namespace Calnorex.Commons.Backend.Messages.Buffers
{
    /// <summary>
    /// Keeps the deferred messages in their byte form, written when they are added, so a message
    /// holds what it carried then whatever its command's data becomes afterwards. Get makes the
    /// messages again from their bytes.
    /// </summary>
    public class MessageBuffer : IMessageBuffer
    {
        private readonly List<KeyValuePair<Type, byte[]>> messages = new List<KeyValuePair<Type, byte[]>>();

        public MessageBuffer()
        {
            Version = new Version(ProfileSettings.MajorVersion, ProfileSettings.MinorVersion);
        }

        /// <summary>
        /// The version whose major number the messages are written with.
        /// </summary>
        public Version Version { get; private set; }

        public int Count
        {
            get { return messages.Count; }
        }

        /// <summary>
        /// How many messages the last Get handed out and no Remove has taken yet.
        /// </summary>
        public int? ReadSize { get; private set; }

        public void Clear()
        {
            messages.Clear();
            ReadSize = null;
        }

        public void Add(IDeferredMessage message)
        {
            messages.Add(new KeyValuePair<Type, byte[]>(message.GetType(), message.Serialize(Version.Major)));
        }

        /// <summary>
        /// The first messages, oldest first, at most amount of them.
        /// </summary>
        public IEnumerable<IDeferredMessage> Get(int amount)
        {
            List<IDeferredMessage> read = new List<IDeferredMessage>();
            for (int i = 0; i < amount && i < messages.Count; i++)
            {
                IDeferredMessage message = (IDeferredMessage)Activator.CreateInstance(messages[i].Key, true);
                message.Deserialize(messages[i].Value, Version.Major);
                read.Add(message);
            }
            ReadSize = read.Count;
            return read;
        }

        public void Remove(int amount)
        {
            messages.RemoveRange(0, Math.Min(amount, messages.Count));
            ReadSize = null;
        }
    }
}
