/*
 * Looks up where the current HUD shows a stat, by the stat's name, and stores that point in the
 * position parameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;


namespace Calnorex.Game.Tasks.Display
{
    public class GetStatHudPositionSubTask:AbstractSubTask
    {
        public GetStatHudPositionSubTask(Dictionary<string, ITaskParameter> parameters):base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            var stat = this.GetParameterValue<StatUnit>("stat");

            var worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
            // The cast yields null when the current HUD is not a TownHUDController, and the call
            // below then throws NullReferenceException.
            var hud = worldSwitcher.CurrentHud as TownHUDController;
            

            Vector3 position = hud.GetStatUnitPosition(stat.Name);

            this.SetParameterValue("position",position);

            yield return null;
        }
    }
}
