/*
 * Tutorial step that fakes a tap on a building by calling its interaction strategy's Tap at
 * Vector3.zero, then ends after one yield.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;

namespace Calnorex.Game.Tasks.Tutorials.Town
{
    public class TownTutorialSimulateBuildingTapTask : AbstractSubTask
    {
        public TownTutorialSimulateBuildingTapTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        public override bool AtOnce() 
        {
            return true;
        }

        /// <summary>
        /// The parameter is converted with as, so a value that is not an IActorController becomes
        /// null and the Tap call throws NullReferenceException.
        /// </summary>
        public override IEnumerator Update()
        {
            // Obtenemos el edificio
            IActorController building = GetParameterValue<object>("building") as IActorController;
		
            // Ejecutamos la interacción TAP
            building.InteractionStrategy.Tap(Vector3.zero);

            yield return null;
        }
    }
}
