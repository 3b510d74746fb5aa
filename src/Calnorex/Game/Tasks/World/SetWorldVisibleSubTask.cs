/*
 * Task step that shows or hides the current world by running its Switch coroutine through the
 * shared coroutine runner. It can first toggle the NGUI 2D camera.
 */
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.World
{
    public class SetWorldVisibleSubTask : AbstractSubTask
    {
        public SetWorldVisibleSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            // Returns false, and Update yields the runner's Execute result rather than finishing
            // at once.
            return false;
        }

        public override IEnumerator Update()
        {
			
            bool visible = GetParameterValue<bool>("visible");
            // The toggle defaults to true, so leaving out "includeNGUI2D" also enables or disables
            // the NGUI 2D camera.
            bool includeNGUI2D = TryGetParameterValue<bool>("includeNGUI2D", true);

            if (includeNGUI2D)
            {
                CameraControllerProxy.Instance.GetNGUI2DCamera().enabled = visible;
            }

			ICoroutineRunner coroutineRunner = Context.Instance.GetObject<ICoroutineRunner>("coroutineRunner");
			WorldSwitcher worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			yield return coroutineRunner.Execute(worldSwitcher.CurrentWorld.Switch(visible, false, null));
        }
    }
}
