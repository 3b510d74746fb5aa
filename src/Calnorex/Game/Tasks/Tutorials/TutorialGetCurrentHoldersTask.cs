/*
 * Tutorial step that publishes the current layer manager's front 3D panel transform as "holder"
 * and through TrySetParameterValue as "holder3D". Both get null when that panel is missing.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials
{
    public class TutorialGetCurrentHoldersTask : AbstractSubTask
    {
        public TutorialGetCurrentHoldersTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            WorldSwitcher switcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");

            // Stays null unless front3DPanel is set, so readers of either parameter must accept a
            // null Transform.
            Transform layer3D = null;
            // front3DPanel is checked here for "holder" and "holder3D".
            if (switcher.CurrentLayerManager.front3DPanel != null)
            {
                layer3D = switcher.CurrentLayerManager.front3DPanel.transform;
            }

            // "holder" uses the checked front3DPanel value.
            SetParameterValue<Transform>("holder", layer3D);
            TrySetParameterValue<Transform>("holder3D", layer3D);
            yield return null;
        }
    }
}
