/*
 * Holds the outcome of one attack for display: the targeted controllers, the hit results and the
 * attack used. ToControllers and Hits are read by matching index.
 */
using Calnorex.Game.Models.Units;

namespace Calnorex.Game.Combat
{
    public class AttackViewResult
    {
        public AttackViewResult(CombatUnitController[] toControllers, HitViewResult[] hitViews, Attack selectedAttack)
        {
            this.ToControllers = toControllers;
            this.Hits = hitViews;
            this.SelectedAttack = selectedAttack;
        }

        public CombatUnitController[] ToControllers { get; private set; }
        public HitViewResult[] Hits { get; private set; }
        public Attack SelectedAttack { get; private set; }   
        /// <summary>
        /// Not set by the constructor; it stays false unless a caller assigns it afterwards.
        /// </summary>
        public bool Critical = false;
    }
}
