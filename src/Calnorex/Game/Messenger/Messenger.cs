using Calnorex.Commons.Injection;
using Calnorex.Commons.Pools;
using Calnorex.Commons.Models.Messages;

namespace Calnorex.Game.Messenger
{
	/// <summary>
	/// Handler invoked with each message a listener receives.
	/// </summary>
	public delegate void ListenerDelegate(Message message);
}
