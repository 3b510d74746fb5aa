/*
 * A damage-over-time status that adds nothing to its shared base.
 */
namespace Calnorex.Game.Models.Units.Statuses
{
	public class BurnStatus : DamageOverTimeStatus
	{
		public BurnStatus ()
			: base ()
		{
		}
	}
}
