/*
 * Resolves the assignation manager named by "manager" and reads the target character's assigned
 * item code. It then fetches that Item through the item facade and publishes the whole object
 * under "item". It completes in one step and throws when no assignation exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Characters {
    public class DetermineAssignedItemSubTask : AbstractSubTask {
        private IAssignationManager<int> characterAssignationManager;
        private GameItemFacade itemFacade;
        private CharacterActorController character;

        public DetermineAssignedItemSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }

        public override IEnumerator Update() {
            Setup();
            int code;
            // GetAssignation reports success through its return value. On false, the task throws
            // before any item lookup, with the manager, character name and state in the message.
            if(!characterAssignationManager.GetAssignation(character, out code)) {
                throw new ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] " +
                    "for character: [{1}] in state: [{2}]", characterAssignationManager, character.name, character.CurrentStateName));
            }
            Item item = itemFacade.GetItem(code);
            // The Item object itself is published, so a task that reads the "item" key, such as
            // AddIconToCharacter, can use it.
            SetParameterValue("item", item);
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }

        private void Setup() {
            character = GetParameterValue<CharacterActorController>("target");
            string managerDependency = GetParameterValue<string>("manager");
            characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerDependency);
            itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        }
    }
}
