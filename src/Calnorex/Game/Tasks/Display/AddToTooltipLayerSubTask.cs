/*
 * Moves the target transform under the layer manager's tooltips panel in one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Display
{
    public class AddToTooltipLayerSubTask : AbstractSubTask
    {
        public AddToTooltipLayerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {

        }
        public override IEnumerator Update()
        {
            var layerManager = CameraControllerProxy.Instance.GetLayerManager();
            Transform target = (Transform)this.GetParameterValue("target");
            var mantainPosition = TryGetParameterValue("maintainPosition", false);
            
            var oldLocalScale = target.localScale;
            var oldLocalPos = target.localPosition;
            // Assigning Transform.parent keeps the world position, rotation and scale, so the old
            // local scale is written back afterwards. The local position is restored only when
            // maintainPosition is set; otherwise the target keeps its place in the world.
            target.parent = layerManager.tooltipsPanel.transform;
            target.localScale = oldLocalScale;
            if(mantainPosition) {
                target.localPosition = oldLocalPos;
            }

            yield return null;
        }

        public override bool AtOnce()
        {
            return true;
        }
    }
}
