/*
 * Reads the target character from the parameters and calls its ReverseState once, completing
 * within a single step.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Tasks.Characters
{
	public class ReverseCharacterStateSubTask : AbstractSubTask
	{
		private CharacterActorController target;

		public ReverseCharacterStateSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			target.ReverseState();

			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		private void Setup()
		{
			target = GetParameterValue<CharacterActorController>("target");
		}
	}
}
