using System.Collections.Generic;

using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Combat
{
    /// <summary>
    /// What a hit shows on its target: the statuses it applied, whether the target had already
    /// defended it, and whether it killed the target.
    /// </summary>
    public class HitViewResult
    {
        public List<Status> AttackStatuses;

        public bool AlreadyDefended;

        public bool Lethal;
    }
}
