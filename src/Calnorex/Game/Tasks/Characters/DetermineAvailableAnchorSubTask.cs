/*
 * Waits until the Transform assignation manager named by "manager" has a free item. It then
 * assigns the target character and publishes the returned anchor Transform under "anchor".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Characters {
    public class DetermineAvailableAnchorSubTask : AbstractSubTask {
        private Transform anchor;
        private IAssignationManager<Transform> characterAssignationManager;
        private CharacterActorController target;

        public DetermineAvailableAnchorSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }
        public override IEnumerator Update() {
            Setup();
            // Polls once per frame with no timeout, so the task can span many frames; AtOnce
            // returns false to match.
            while(!characterAssignationManager.HasItemAvailable()) {
                yield return null;
            }
            // Assign is called only after HasItemAvailable has returned true.
            anchor = characterAssignationManager.Assign(target);
            SetParameterValue("anchor", anchor);
        }

        public override bool AtOnce() {
            return false;
        }

        private void Setup() {
            target = GetParameterValue<CharacterActorController>("target");
            string managerDependency = GetParameterValue<string>("manager");
            characterAssignationManager = Context.Instance.GetObject<IAssignationManager<Transform>>(managerDependency);
        }
    }
}
