/*
 * Plays a named animation on a combat room, then yields once and ends; both the room and the
 * animation name come from the task parameters.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils;
using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Sounds;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Managers.Sounds;

using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Game.Models.Combat;

namespace Calnorex.Game.Tasks.Combat
{
	public class PlayRoomAnimationSubTask : AbstractSubTask
	{
		public PlayRoomAnimationSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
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
			string animation = GetParameterValue<string>("animation");
			
			// The name is passed through unchanged, and turning it into an actual clip is left to
			// CombatRoom.PlayAnimation.
			room.PlayAnimation(animation);
			
			yield return null;
		}
	}
}
