/*
 * Plays a combat voice line by its sound id through the voiceover of the combat manager registered
 * as "combatManager" in the injection context, then yields once.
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
	public class PlayVoiceSubTask : AbstractSubTask
	{
		public PlayVoiceSubTask(Dictionary<string, Calnorex.Commons.Tasks.Parameter.ITaskParameter> parameters)
			: base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}

		public override IEnumerator Update()
		{
			string soundId = GetParameterValue<string>("soundId");

			// The manager is looked up each time the task runs, not cached, so the instance
			// registered at that moment is used.
			CombatManager combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
			combatManager.Voiceover.PlayVoice(soundId);

			yield return null;
		}
	}
}
