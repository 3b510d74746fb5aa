namespace Calnorex.Game.Facades.Locks
{
	/// <summary>
	/// The game's lock facade.
	/// </summary>
	public class GameLockFacade : Calnorex.Commons.Facades.Locks.LockFacade
	{
	}
}
