/*
 * Records the outcome of one attack: the attacker, the targets, the chosen attack and skill, and a
 * per-target HitResult map that is filled after construction. DamageTypes is read live from the
 * selected attack's definition.
 */
using System.Collections.Generic;

using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Units.Skills;

namespace Calnorex.Game.Combat
{
    public class AttackResult
	{
		public Unit From { get; set; }
		
		public Unit[] To { get; set; }
		
		public Attack SelectedAttack { get; private set; }
		
		public AttackSkill FromSkill { get; private set; }

        /// <summary>
        /// Starts empty. ToString expects an entry for every unit in To.
        /// </summary>
        public Dictionary<Unit, HitResult> Hit;
		
		public HashSet<DamageType> DamageTypes
		{
			get { return SelectedAttack.Definition.DamageTypes; }
		}

		public AttackResult(Unit from, Unit[] to, Attack selectedAttack, AttackSkill fromSkill)
		{
			From = @from;
			To = to;
			SelectedAttack = selectedAttack;
			FromSkill = fromSkill;
			Hit = new Dictionary<Unit, HitResult>();
		}
		
		/// <summary>
		/// Looks up each target in Hit, so a target with no entry throws KeyNotFoundException. The
		/// trailing comma is trimmed, giving for example "To:a(...),b(...)".
		/// </summary>
		public override string ToString()
		{
			string at = string.Empty;
			foreach (Unit target in To)
			{
				HitResult h = Hit[target];
                at += target.Definition.Code + "(Succeded:" + h.Succeded + ",Evaded:" + h.IsEvaded + ",Immune:" + h.IsImmune + ",HasStatuses:" + h.HasStatuses + ",Damage:" + ( h.Damage == null ? "null" : h.Damage.Value.ToString() ) + "),";
			}
			if (at.EndsWith(","))
			{
				at = at.Substring(0, at.Length - 1);
			}
			string s = "Attack:" + SelectedAttack.Definition.Name + ", From:" + (From != null ? From.Definition.Code.ToString() : "null") + ", To:" + at;
			return s;
		}
	}
}
