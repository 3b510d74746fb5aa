/*
 * Tutorial step that looks up a town building by the "buildingId" parameter and publishes it in
 * "output". It also writes the sphere camera's focus ratios for that building to "focusPos"
 * through TrySetParameterValue.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Items;
using Calnorex.Game.Tasks.Tutorials;

namespace Calnorex.Game.Tasks.Tutorials.Town
{
    /// <summary>
    /// Get a building by his ID and return the item in output parameter. 
    /// </summary>
    public class TownTutorialGetBuildingTask : AbstractSubTask
    {

        public TownTutorialGetBuildingTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }
        public override IEnumerator Update()
        {
            int buildingId = GetParameterValue<int>("buildingId");
            
            // The map result is cast to FortressItemController, so any other controller type
            // throws. A null result passes the cast and then fails at building.Id below.
            FortressItemController building = (FortressItemController) ItemControllersMap.Instance.GetItemController(buildingId); 

            SphereCameraController camera = CameraControllerProxy.Instance.GetController<SphereCameraController>();
                                        
            SetParameterValue<FortressItemController>("output", building);
            // The camera interest point is keyed by the building id converted to a string.
            TrySetParameterValue("focusPos", camera.GetInterestPoint(building.Id.ToString(), true).FocusRatios);
            
            yield return null;
        }
    }
}
