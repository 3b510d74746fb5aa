/*
 * Sends messages, discards messages, reports a message count and runs an action when idle; Enabled
 * can be toggled.
 */
#region

using System;
using Calnorex.Commons.Backend.Messages;

#endregion

namespace Calnorex.Commons.Daemons.Backend
{
    public interface IMessageBroker
    {
        string SK { get; }

        bool Enabled { get; set; }

        int MessagesCount { get; }

        void Send(IMessage message);
        
        void DiscardMessages();

        void ExecuteWhenIdle(Action action);
    }
}
