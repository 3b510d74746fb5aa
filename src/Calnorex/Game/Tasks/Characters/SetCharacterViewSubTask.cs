/*
 * Replaces a character's view through the character controller factory, using the view and
 * animator paths from the parameters. It then enlarges the meshContainer child by a factor of 1.2
 * and finishes after one step.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Tasks.Items;

namespace Calnorex.Game.Tasks.Characters
{
	public class SetCharacterViewSubTask : AbstractSubTask
	{
		private CharacterControllerFactory characterControllerFactory;

		private CharacterActorController target;

		private string viewPath;

		private string animatorPath;

		public SetCharacterViewSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();

			characterControllerFactory.SetupView(target, viewPath, animatorPath);

			GameObject go = UnityUtils.GetGameObjectByName(target.viewController.gameObject, "meshContainer");
			// Multiplies the current scale, so a scale of 1 becomes 1.2, and a second run on the
			// same view makes it 1.44.
			go.transform.localScale = go.transform.localScale * 1.2f;

			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		private void Setup()
		{		
			// The factory is fetched only once per instance.
			if (characterControllerFactory == null)
			{
				characterControllerFactory = Context.Instance.GetObject<CharacterControllerFactory>("characterControllerFactory");
			}

			// Parameters are read only on the first run. Once target is set, later runs reuse the
			// same target and paths.
			if (HasParameters && target == null)
			{
				target = GetParameterValue<CharacterActorController>("target");
				viewPath = GetParameterValue<string>("viewPath");
				animatorPath = GetParameterValue<string>("animatorPath");
			}
		}
	}
}
