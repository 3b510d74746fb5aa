/*
 * While active, stops the unit from attacking, evading and using skills. It refreshes the squad's
 * ready state on init, pauses the unit's animation when its FX start and resumes it on removal.
 */
using Calnorex.Commons.Services.Randoms;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Units.Statuses
{
	public class StunStatus : Status
	{
		public StunStatus ()
		{
		}

		public override bool CanUseSkills {
			get {
				return !IsActive;
			}
		}

		public override bool CanAttack {
			get {
				return !IsActive;
			}
		}

		public override bool CanEvade {
			get {
				return !IsActive;
			}
		}

		protected override void OnInit ()
		{
			base.OnInit ();
			this.targetUnit.squad.UpdateReadyState ();
		}

		/// <summary>
		/// Animation is paused only here, so a stun whose FX were refused never pauses, while
		/// OnRemoved resumes animation in every case.
		/// </summary>
		protected override void ExecuteStartStatusFX ()
		{
			this.targetUnit.squad.UnitController.PauseAnimating ();
			base.ExecuteStartStatusFX ();
		}

		protected override void OnRemoved ()
		{
			base.OnRemoved ();
			this.targetUnit.squad.UnitController.ResumeAnimating ();
		}
	}
}
