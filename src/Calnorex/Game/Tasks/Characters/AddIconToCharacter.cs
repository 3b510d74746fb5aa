/*
 * Shows a floating icon for an item over a character and waits until that icon task ends. Update
 * reads its parameters and services, finds the character's anchor transform and interaction
 * strategy, and derives a sprite name from the item's current state. It then hands these to the
 * task manager as a GameLevitateIconTask. The returned status is kept so that Cancel, Pause,
 * Resume and Skip can forward to it. Those four rely on Update having run first, because
 * taskStatus is only set there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Tasks.Misc;

namespace Calnorex.Game.Tasks.Characters {
    public class AddIconToCharacter : AbstractSubTask {
        private CharacterActorController target;
        private string prefabName;
        private string anchorName;
        private TaskStatus taskStatus;
        private Item item;
        private TaskManager manager;
        private GameItemFacade itemFacade;

        public AddIconToCharacter(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

        /// <summary>
        /// Yields one frame per check until the launched icon task stops running, so this sub-task
        /// finishes together with it.
        /// </summary>
        public override IEnumerator Update() {
            Setup();
            var interactionStrategy = target.GetComponentInChildren<LinkedItemInteractionStrategy>();
            var anchor = GetAnchor();
            var sprite = GetSpriteIconName();
            taskStatus = manager.Execute(new GameLevitateIconTask(sprite, string.Empty, anchor, 0, interactionStrategy), string.Empty);
            while (taskStatus.Running) {
                yield return null;
            }
        }

        /// <summary>
        /// target, anchorName and item come from the task parameters. The task manager and item
        /// facade are looked up by name in the shared Context.
        /// </summary>
        private void Setup() {
            target = GetParameterValue<CharacterActorController>("target");
            prefabName = GetParameterValue<string>("prefabName");
            anchorName = GetParameterValue<string>("anchorName");
            item = GetParameterValue<Item>("item");
            manager = Context.Instance.GetObject<TaskManager>("taskManager");
            itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
        }

        private Transform GetAnchor() {
            var viewController = target.GetComponentInChildren<ActorViewController>();
            return viewController.GetAnchor(anchorName);
  
        }

        /// <summary>
        /// The item's current suffix state string is parsed as an int and used as an item
        /// definition id. On a failed parse, TryParse leaves iState at 0. Example: a state of "12"
        /// whose definition is named "Key" gives the sprite name "KeyIcon".
        /// </summary>
        private string GetSpriteIconName() {
            var interactiveState = itemFacade.GetCurrentSufixStateName(item.Id);
            int iState;
            int.TryParse(interactiveState, out iState);
            ItemDefinition itemDef = itemFacade.GetItemDefinition(iState);
            var spriteName = string.Format("{0}Icon", itemDef.Name);
            return spriteName;
        }

        /// <summary>
        /// Stops the child icon task before the base cancellation runs.
        /// </summary>
        public override void Cancel() {
            taskStatus.Cancel();
            base.Cancel();
        }

        public override void Pause() {
            taskStatus.Pause();
            base.Pause();
        }

        public override void Resume() {
            taskStatus.Resume();
            base.Resume();
        }

        public override void Skip() {
            taskStatus.Skip();
            base.Skip();
        }
    }
}
