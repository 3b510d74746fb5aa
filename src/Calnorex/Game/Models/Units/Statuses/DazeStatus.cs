/*
 * A status that keeps all of the base class's default behaviour and flags.
 */
namespace Calnorex.Game.Models.Units.Statuses
{
	public class DazeStatus : Status
	{
		public DazeStatus ()
			: base ()
		{
		}
	}
}
