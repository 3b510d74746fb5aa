/*
 * Removes a character's assignation from an assignation manager looked up by name in the context.
 * With onlyTry set, a character that has no assignation is left alone. Without it, that case
 * throws ArgumentException with the character, its state and the manager name.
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

namespace Calnorex.Game.Tasks.Characters
{
	public class UnassignCharacterSubTask : AbstractSubTask
	{
		private IBaseAssignationManager characterAssignationManager;

		private CharacterActorController target;

		private bool onlyTry;
		
		public UnassignCharacterSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();

			// Both halves reduce to HasAssignation(target), so an assigned character is always
			// unassigned, whatever onlyTry is.
			if ((!onlyTry && characterAssignationManager.HasAssignation(target)) || (onlyTry && characterAssignationManager.HasAssignation(target)))
			{
				characterAssignationManager.Unassign(target);
			}
			else if (!onlyTry && !characterAssignationManager.HasAssignation(target))
			{
				throw new ArgumentException(string.Format("The character [{0}] on state [{1}] isn't assigned to 'Assignation Manager' [{2}] \n onlyTry: [{3}]", target.name, target.CurrentStateName, characterAssignationManager.Name, onlyTry));
			}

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
			// Defaults to false, which is the strict mode that throws.
			onlyTry = TryGetParameterValue<bool>("onlyTry", false);
			characterAssignationManager = Context.Instance.GetObject<IBaseAssignationManager>(managerName);
		}
	}
}
