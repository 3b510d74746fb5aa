/*
 * Removes itself after a set number of hits. OnInit subscribes to the controller's view hit event,
 * each qualifying hit increases a counter, and OnRemoved unsubscribes.
 */
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Injection;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Models.Units.Statuses
{
	public class UntilHitStatus : Status
	{
		private int hitsDuration;
		private int hitsCount;

		public UntilHitStatus ()
		{
		}

		protected override void OnInit ()
		{
			base.OnInit ();
			this.hitsCount = 0;
			this.hitsDuration = 1;
			if(Definition.HasParameter("hitsDuration")) {
				// hitsDuration defaults to 1; a value that fails to parse sets it to 0, so the
				// first counted hit removes the status.
				int.TryParse(Definition.GetParameter("hitsDuration"), out this.hitsDuration);
			}
			this.targetUnit.squad.UnitController.OnViewGetHit.AddHandler (HandleOnGetHit);
		}

		protected override void ExecuteStartStatusFX ()
		{
			this.targetUnit.UpdateStatusesView ();
			base.ExecuteStartStatusFX ();
		}

		/// <summary>
		/// Only successful, non-buff hits from another unit count; for example, with hitsDuration 2
		/// the second such hit calls RemoveStatus.
		/// </summary>
		void HandleOnGetHit (object sender, UnitHitEventArgs e)
		{
			HitResult hit = e.Hit;
			if(hit.Succeded) {
				if (!e.Hit.IsBuff && this.targetUnit != e.Attacker) {
					this.hitsCount++;
					if(this.hitsCount >= this.hitsDuration) {
						this.targetUnit.RemoveStatus(this);
					}
				}
			}
		}

		protected override void OnRemoved ()
		{
			base.OnRemoved ();
			this.targetUnit.squad.UnitController.OnViewGetHit.RemoveHandler (HandleOnGetHit);
		}

	}
}
