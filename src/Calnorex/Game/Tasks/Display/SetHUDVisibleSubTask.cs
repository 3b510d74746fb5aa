/*
 * Shows or hides the current HUD according to the required visible parameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Display
{
    public class SetHUDVisibleSubTask : AbstractSubTask
    {
        public SetHUDVisibleSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {

        }

        public override bool AtOnce() {
            return true;
        }

        public override IEnumerator Update() {
            var visible = GetParameterValue<bool>("visible");

            var hudController = CameraControllerProxy.Instance.GetHUDController<IHUDController>();            
            // With no HUD controller available, nothing is changed and the subtask still
            // completes.
            if (hudController != null) {
                if(visible) {
                    hudController.Show();
                } else {
                    hudController.Hide();
                }
            }        
            
            yield return null;
        }
    }
}
