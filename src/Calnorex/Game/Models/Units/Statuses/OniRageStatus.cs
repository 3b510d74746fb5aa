/*
 * A base status whose start FX are suppressed, so no start task runs.
 */
namespace Calnorex.Game.Models.Units.Statuses
{
	public class OniRageStatus : Status
	{
		public OniRageStatus ()
			: base ()
		{
		}

		protected override void ExecuteStartStatusFX ()
		{
		}
	}
}
