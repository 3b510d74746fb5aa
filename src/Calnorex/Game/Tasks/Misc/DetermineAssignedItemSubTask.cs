/*
 * Looks up, in the named assignation manager, the id of the item assigned to the target character
 * and writes it to the "id" parameter. If no assignation exists, it throws ArgumentNullException
 * with the manager, the character name and the character's state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Managers;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineAssignedItemSubTask : AbstractSubTask
	{
		private IAssignationManager<int> characterAssignationManager;

		private CharacterActorController target;
		
		public DetermineAssignedItemSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			int id;
			bool assignedFor = characterAssignationManager.GetAssignation(target, out id);
			if (!assignedFor)
			{
				throw new ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] for character: [{1}] in state: [{2}]", characterAssignationManager, target.name, target.CurrentStateName));
			}
			SetParameterValue("id", id);

			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		private void Setup()
		{
			target = GetParameterValue<CharacterActorController>("target");
			string managerName = GetParameterValue<string>("manager");
			// The manager is resolved from the context by the name given in the "manager"
			// parameter.
			characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerName);
		}
	}
}
