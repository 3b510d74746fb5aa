/*
 * Converts a position into NGUI coordinates through CameraControllerProxy and stores the result in
 * the target parameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Display
{
    public class WorldToNguiCoordConvertSubTask : AbstractSubTask
    {
        public WorldToNguiCoordConvertSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {

        }

        public override bool AtOnce() {
            return true;
        }

        public override IEnumerator Update()
        {            
            Vector3 sourceFrom = this.GetParameterValue<Vector3>("source");
            var use3D = this.TryGetParameterValue<bool>("use3D",false); 
            // use3D defaults to false and selects CameraToNGUI3D over CameraToNGUI2D. The source
            // vector is only read.
            Vector3 from = use3D ? CameraControllerProxy.Instance.CameraToNGUI3D(sourceFrom) : CameraControllerProxy.Instance.CameraToNGUI2D(sourceFrom);          
            SetParameterValue("target", from);

            yield return null;
        }

        
    }
}
