/*
 * A base status whose start FX are suppressed, so no start task runs.
 */
namespace Calnorex.Game.Models.Units.Statuses
{
	public class SamuraiBattleHungerStatus : Status
	{
		public SamuraiBattleHungerStatus ()
			: base ()
		{
		}

		protected override void ExecuteStartStatusFX ()
		{
		}

	}
}
