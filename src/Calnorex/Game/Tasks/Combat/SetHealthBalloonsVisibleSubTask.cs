/*
 * Shows or hides the squads' health balloons through the combat manager's squads manager. By
 * default it applies the same visibility to the resurrect balloon.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Tasks.Combat
{
    public class SetHealthBalloonsVisibleSubTask : AbstractSubTask
    {
        public SetHealthBalloonsVisibleSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
            : base(parameters)
        {
        }
        
        public override bool AtOnce()
        {
            return true;
        }
        
        public override IEnumerator Update()
        {
            bool visible = GetParameterValue<bool>("visible");
            bool includeResurrectBalloon = TryGetParameterValue<bool>("includeResurrectBalloon", true);

		    CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
            combatManager.SquadsManager.SetHealthBalloonVisible(visible);

            // includeResurrectBalloon defaults to true. Passing false changes only the health
            // balloons and leaves the resurrect balloon as it was.
            if (includeResurrectBalloon)
            {
                combatManager.SquadsManager.SetResurrectBalloonVisible(visible);
            }

            yield return null;
        }
    }
}
