/*
 * Tells an avatar to look toward a target, animated by default, then yields once. The target may
 * be a Vector3, an ActorViewController or a CombatUnitController, and is reduced to a world
 * position before LookAtPosition is called.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat;

namespace Calnorex.Game.Tasks.Combat
{
	public class UnitLookAtPositionSubTask : AbstractSubTask
	{
		public UnitLookAtPositionSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
            Game.Characters.Controller.AvatarController source = GetParameterValue<Game.Characters.Controller.AvatarController>("source");
            
            object target = GetParameterValue<object>("target");
            bool animated = TryGetParameterValue<bool>("animated", true);

            Vector3 targetPos = Vector3.zero;
            if (target is Vector3)
            {
                targetPos = (Vector3)target;
            }
            else if (target is ActorViewController)
            {
                targetPos = (target as ActorViewController).transform.position;
            }
            else
            {
                targetPos = (target as CombatUnitController).viewController.transform.position;
            }

            // Vector3.zero doubles as the no-target value, so a target exactly at the world origin
            // is ignored and the avatar is not told to turn.
            if (targetPos != Vector3.zero)
            {
                source.LookAtPosition(targetPos, animated);
            }

			yield return null;
		}
	}
}
