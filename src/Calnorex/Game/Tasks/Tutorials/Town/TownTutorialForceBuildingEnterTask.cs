/*
 * Tutorial step that enters the building passed in the "building" parameter, and does nothing when
 * its CanEnter is false. AtOnce returns true, and Update ends after a single yield.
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
    /// Force Enter a building
    /// </summary>
    public class TownTutorialForceBuildingEnterTask : AbstractSubTask
    {

        public TownTutorialForceBuildingEnterTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce()
        {
            return true;
        }
        public override IEnumerator Update()
        {           
            // The object value is cast directly, so anything other than a FortressItemController
            // throws InvalidCastException.
            FortressItemController building = (FortressItemController)GetParameterValue<object>("building");
            
            if (building.CanEnter)
            {
                building.Enter();
            }            
            yield return null;
        }
    }
}
