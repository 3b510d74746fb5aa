/*
 * Hooks a character up for item interaction in a single pass. It gives the character's
 * LinkedItemInteractionStrategy the item controller from the parameters, then switches on every
 * BoxCollider under the character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Characters {
    public class AddItemInteractionToCharacterSubTask : AbstractSubTask {

        private ItemController<GameItemFacade> controller;
        private CharacterActorController target;

        public AddItemInteractionToCharacterSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

        public override IEnumerator Update() {
            Setup();
            var interactive = target.gameObject.GetComponentInChildren<LinkedItemInteractionStrategy>();

            interactive.Controller = controller;
            // Passing true includes colliders on inactive child objects, so those are enabled as
            // well.
            var list = target.gameObject.GetComponentsInChildren<BoxCollider>(true);

            foreach(var collider in list) {
                collider.enabled = true;
            }

            yield return null;
        }

        /// <summary>
        /// Returns true, marking this sub-task as one that completes within its single Update step.
        /// </summary>
        public override bool AtOnce() {
            return true;
        }

        private void Setup() {
            target = GetParameterValue<CharacterActorController>("target");
            controller = GetParameterValue<ItemController<GameItemFacade>>("controller");
        }
    }
}
