/*
 * Looks up the item code that the named assignation manager holds for the target character and
 * fetches that item from the item facade. It then publishes the item's Position under the
 * "position" parameter. It completes in one step and throws when the character has no assignation.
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
    public class DetermineAssignedItemPositionSubTask : AbstractSubTask {
        private Item item;
        private IAssignationManager<int> characterAssignationManager;
        private GameItemFacade itemFacade;
        private CharacterActorController target;

        public DetermineAssignedItemPositionSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }
        public override IEnumerator Update() {
            Setup();
            int code;
            // A missing assignation ends the task with an exception. Its message includes the
            // manager, the character name and the character's current state.
            if(!characterAssignationManager.GetAssignation(target, out code)) {
                throw new ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] " +
                    "for character: [{1}] in state: [{2}]", characterAssignationManager, target.name, target.CurrentStateName));
            }
            // The item is kept on the instance; only its Position leaves the task.
            item = itemFacade.GetItem(code);
            // Published under the same "position" key that
            // DetermineCurrentCharacterPositionSubTask writes.
            SetParameterValue("position", item.Position);
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }

        private void Setup() {
            target = GetParameterValue<CharacterActorController>("target");
            string managerDependency = GetParameterValue<string>("manager");
            characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerDependency);
            itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        }
    }
}
