/*
 * Wraps a callback with a fixed squad and attack result so an animation event can run it later.
 * Trigger runs the callback and returns true, unless the timeout, counted in game time from
 * construction, has passed. In that case the callback is dropped for good and every later call
 * returns false.
 */
using System;
using UnityEngine;
using Calnorex.Game.Combat;

namespace Calnorex.Commons.Actors.Triggers
{
    public class SquadActionAnimationEventTrigger : AbstractAnimationEventTrigger
    {
        private Action<CombatSquad, AttackResult> action;
        private CombatSquad squad;
        private AttackResult result;

        private float timeOut;
        private float creationTime;

        /// <summary>
        /// Uses float.MaxValue as the timeout, so in practice the callback never expires.
        /// </summary>
        public SquadActionAnimationEventTrigger(string eventName, bool oneShot,
            Action<CombatSquad, AttackResult> action, CombatSquad squad, AttackResult result)
            : this(eventName, oneShot, action, squad, result, float.MaxValue)
        {
            
        }

        public SquadActionAnimationEventTrigger(string eventName, bool oneShot,
            Action<CombatSquad, AttackResult> action, CombatSquad squad, AttackResult result, float timeout)
            : base(eventName, oneShot)
        {
            creationTime = Time.time;
            this.action = action;
            this.squad = squad;
            this.result = result;
            timeOut = timeout;
        }

        public override bool Trigger()
        {
            if (Time.time - creationTime > timeOut)
                action = null;
            else if (action != null)
            {
                action(squad, result);
                return true;
            }

            return false;
        }
    }
}
