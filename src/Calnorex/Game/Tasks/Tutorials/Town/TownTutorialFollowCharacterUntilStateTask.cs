/*
 * Looks up the character manager for the "typeName" parameter and logs each character's definition
 * type. It then yields every frame without end, so Update never completes on its own.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Game.Characters.Managers;
using Calnorex.Commons.Injection;
using UnityEngine;

namespace Calnorex.Game.Tasks.Tutorials.Town
{
	public class TownTutorialFollowCharacterUntilStateTask : AbstractSubTask 
	{
		public TownTutorialFollowCharacterUntilStateTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			var typeName = GetParameterValue<string>("typeName");

			var generalManager = Context.Instance.GetObject<GeneralCharacterManager>("generalCharacterManager");

			var manager = generalManager.GetManager(typeName);

			foreach (var item in manager.characters)
			{
				Debug.Log(item.Definition.Type);
			}

			while (true)
			{
				yield return null;
			}
		}	
	}
}
