/*
 * Turns every source unit to face one target in a single step. Sources may be view controllers or
 * combat unit controllers and are first resolved to their transforms. The target may be a raw
 * position, a view controller or a combat unit controller, and is resolved to a world position.
 * The task then yields once and ends.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Units;

using Calnorex.Game.Settings.Units;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Game.Models.Combat;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Settings.Sounds;

namespace Calnorex.Game.Tasks.Combat
{
	public class MultiLookAtUnitTask : AbstractSubTask
	{
		public MultiLookAtUnitTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return false;
		}

		public override IEnumerator Update()
		{
			object[] sources = GetParameterValue<object[]>("sources");

			object target = GetParameterValue<object>("target");
			float speed = TryGetParameterValue<float>("speed", 8000f * 0.03f);

			List<Transform> sourcesTransform = new List<Transform>();

			// Any source that is not an ActorViewController is cast as a CombatUnitController, and
			// the transform of its view is used instead.
			foreach (object source in sources)
			{
				if (source is ActorViewController)
				{
					sourcesTransform.Add((source as ActorViewController).transform);
				}
				else
				{
					sourcesTransform.Add((source as CombatUnitController).viewController.transform);
				}
			}


			Vector3 targetPos = Vector3.zero;
			// A boxed Vector3 is used directly as a world position; the other target kinds supply
			// the world position of their view transform.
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

			foreach (Transform sourceTransform in sourcesTransform)
			{
				// Each source's forward axis is set to the normalized offset to the target, so a
				// source above or below the target also tilts toward it.
				sourceTransform.forward = Vector3.Normalize(targetPos - sourceTransform.position);
			}

			yield return null;
		}
	}
}
