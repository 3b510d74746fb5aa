/*
 * Registers the target character with an assignation manager, looked up in Context by the name in
 * the "manager" parameter, then finishes after one yield.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Tasks.Characters {
    public class AssignCharacterToItemSubTask : AbstractSubTask {
        private IAssignationManager<int> characterAssignationManager;
        private CharacterActorController target;

        public AssignCharacterToItemSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }

        public override IEnumerator Update() {
            Setup();
            // The returned code is not kept here. The Determine sub-tasks in this folder read it
            // back later with GetAssignation.
            characterAssignationManager.Assign(target);
            yield return null;

        }

        public override bool AtOnce() {
            return true;
        }

        /// <summary>
        /// The manager is resolved again on each run, so the same task definition can target
        /// different managers by name.
        /// </summary>
        private void Setup() {
            target = GetParameterValue<CharacterActorController>("target");
            string managerDependency = GetParameterValue<string>("manager");
            characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerDependency);
        }
    }
}
