/*
 * A damage-over-time status with no behaviour beyond its shared base.
 */
namespace Calnorex.Game.Models.Units.Statuses
{
	public class BleedStatus : DamageOverTimeStatus
	{
		public BleedStatus ()
			: base ()
		{
		}
	}
}
