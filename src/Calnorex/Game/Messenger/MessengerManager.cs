/*
 * Routes messages to listeners by message type: listeners subscribe or unsubscribe per
 * MessageType, and DispatchMessage calls each listener registered for the message's type.
 */
using System.Collections.Generic;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Game.Messenger
{
    public class MessengerManager
    {
        private MultiDictionary<MessageType, ListenerDelegate> suscriptions;

        public MessengerManager()
        {
            this.suscriptions = new MultiDictionary<MessageType, ListenerDelegate>();
        }

        public void SuscribeListener(MessageType messageType, ListenerDelegate listener)
        {
            this.suscriptions.Add(messageType, listener);
        }

        public void UnsuscribeListener(MessageType messageType, ListenerDelegate listener)
        {
            this.suscriptions.Remove(messageType, listener);
        }

        public void DispatchMessage(Message message)
        {
            if (this.suscriptions.ContainsKey(message.Type))
            {
                IList<ListenerDelegate> originalListeners = this.suscriptions.Get(message.Type);
                // Listeners run from a copy of the list, so a listener that subscribes or
                // unsubscribes during dispatch does not disturb the loop; one removed mid-dispatch
                // is still called this round.
                IList<ListenerDelegate> clone = new List<ListenerDelegate>(originalListeners);

                foreach (ListenerDelegate listener in clone)
                {
                    listener(message);
                }
            }
        }
    }
}
