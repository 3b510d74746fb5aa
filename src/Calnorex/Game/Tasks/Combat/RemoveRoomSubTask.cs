/*
 * Removes the combat room given in the "room" parameter by calling its Remove method, then yields
 * once and ends.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;

using Calnorex.Commons.Injection;


using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Combat;

namespace Calnorex.Game.Tasks.Combat
{
    public class RemoveRoomSubTask : AbstractSubTask
    {
        public RemoveRoomSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
            : base(parameters)
        {
        }

        public override bool AtOnce()
        {
            return true;
        }
        
        public override IEnumerator Update()
        {
			CombatRoom room = GetParameterValue<CombatRoom>("room");

            // Remove is called on the room directly, so the "room" parameter must hold a non-null
            // room.
            room.Remove();

            yield return null;
        }
    }
}
