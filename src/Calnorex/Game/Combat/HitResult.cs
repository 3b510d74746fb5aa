/*
 * Holds one target's hit outcome. A hit that did not succeed counts as evaded; positive damage
 * counts as damaging and negative damage as a buff.
 */
using System.Collections.Generic;

using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Statuses;

namespace Calnorex.Game.Combat
{
    public struct HitResult
    {

        public bool Succeded;

        /// <summary>
        /// Null means the hit has no damage value. Zero counts as neither damaging nor a buff.
        /// </summary>
        public int? Damage;

        public bool Critical;

        public bool Immune;

        public List<Status> AttackStatuses;

        public bool HasStatuses
        {
            get { return AttackStatuses != null && AttackStatuses.Count > 0; }
        }

        public bool IsEvaded
        {
            get { return !Succeded; }
        }

        public bool IsDamaging
        {
            get { return !IsEvaded && Damage.HasValue && Damage.Value > 0; }
        }

        public bool IsBuff
        {
            get { return !IsEvaded && Damage.HasValue && Damage.Value < 0; }
        }

        public bool IsImmune
        {
            get { return Immune; }
        }
    }
}
