/*
 * Holds one team's spell, works out the opposing team and the team it targets from its definition,
 * and tracks a used flag that starts cleared, is set by Use and is cleared again by ResetUse.
 */
using Calnorex.Game.Models.Units.Definitions;

namespace Calnorex.Game.Models.Units {
	public class Spell
	{
		public Spell (UnitTeam team, SpellDefinition definition)
		{
			this.Team = team;
			this.Definition = definition;
			ResetUse ();
		}

		public UnitTeam Team { get; private set; }
		public UnitTeam OpponentTeam {
			get {
				// Attacker maps to Defender, and any other value maps to Attacker.
				return this.Team == UnitTeam.Attacker ? UnitTeam.Defender : UnitTeam.Attacker;
			}
		}
		public UnitTeam TargetTeam {
			get {
				// Buff spells aim at the caster's own team, and every other spell aims at the
				// opponent.
				return Definition.Attack.IsBuff ? this.Team : this.OpponentTeam;
			}
		}
		public SpellDefinition Definition { get; private set; }
		public bool AlreadyUsed { get; private set; }

		public void Use ()
		{
			AlreadyUsed = true;
		}

		public void ResetUse ()
		{
			AlreadyUsed = false;
		}

		public bool MustSelectTarget {
			get {
				// True when the attack's TargetsCount is below five; for example, 1 gives true and
				// 5 gives false.
				return Definition.Attack.TargetsCount < 5;
			}
		}
	}
}
