using System.Linq;
using Calnorex.Commons.Facades.Depots;

namespace Calnorex.Game.Facades.Depots
{
	/// <summary>
	/// The game's depots hold one kind of item at a time (a barracks' unit, ...).
	/// </summary>
	public class GameDepotFacade : DepotFacade
	{
		/// <summary>
		/// The code of what the depot holds; 0 when it holds nothing.
		/// </summary>
		public int GetDepositedCode (int depotId)
		{
			return GetDepositedCodes (depotId).FirstOrDefault ();
		}
	}
}
