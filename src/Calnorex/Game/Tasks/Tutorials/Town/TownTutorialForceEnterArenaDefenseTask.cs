/*
 * Tutorial step that asks the context's "worldSwitcher" to switch to the "Combat" world with the
 * "setMultiplayerDefense" argument. It reports AtOnce and ends after one yield.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Tasks.Tutorials;

namespace Calnorex.Game.Tasks.Tutorials.Town
{
    /// <summary>
    /// Force Enter the arena defense
    /// </summary>
    public class TownTutorialForceEnterArenaDefenseTask : AbstractSubTask
    {

        public TownTutorialForceEnterArenaDefenseTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }
        public override IEnumerator Update()
        {
            WorldSwitcher worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
            // The switch is requested before the yield, so it starts on the first step of Update.
            worldSwitcher.SwitchTo("Combat", "setMultiplayerDefense");

            yield return null;
        }
    }
}
