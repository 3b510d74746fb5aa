/*
 * Fetches the layer manager from CameraControllerProxy and stores it in the layerManager
 * parameter, completing after a single yield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Display
{
    public class GetLayerManagerSubTask : AbstractSubTask
    {
        public GetLayerManagerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
        {

        }

        public override bool AtOnce()
        {
            return true;
        }

        public override IEnumerator Update()
        {
            var layerManager = CameraControllerProxy.Instance.GetLayerManager();
            SetParameterValue("layerManager", layerManager);

            yield return null;
        }
    }
}
