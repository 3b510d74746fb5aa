/*
 * Declares the callback signature that receives a Message.
 */
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Messenger
{
	public delegate void ListenerDelegate(Message message);
}
