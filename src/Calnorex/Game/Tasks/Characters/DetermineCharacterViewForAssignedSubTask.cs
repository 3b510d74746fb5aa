/*
 * Finds the item code already assigned to a character and resolves two paths from it: the
 * levelable view path and the animator path. These are published as "viewPath" and "animatorPath".
 * The manager and item facade are resolved on the first run and kept afterwards. The character is
 * re-read from the "character" parameter on every run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Characters {
    public class DetermineCharacterViewForAssignedSubTask : AbstractSubTask {
        private GameItemFacade itemFacade;
        private IAssignationManager<int> assignationManager;
        private CharacterActorController target;

        public DetermineCharacterViewForAssignedSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }

        public override IEnumerator Update() {
            Setup();
            int code;
            // Throws when the character has no assignation, because neither path is resolved
            // without a code.
            if(!assignationManager.GetAssignation(target, out code)) {
                throw new ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] " +
                    "for character: [{1}] in state: [{2}]", assignationManager, target.name, target.CurrentStateName));
            }
            // Always uses the levelable path here, whereas
            // DetermineCharacterViewForAvailableSubTask first checks HasLeveler.
            var viewPath = itemFacade.ResolveLevelablePath(code);
            var animatorPath = itemFacade.ResolveAnimatorPath(code);

            SetParameterValue("viewPath", viewPath);
            SetParameterValue("animatorPath", animatorPath);
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }

        private void Setup() {
            // The services are cached after the first run, so a different "manager" value on a
            // later run is not picked up.
            if(assignationManager == null) {
                var managerDependency = GetParameterValue<string>("manager");
                assignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerDependency);
                
                itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
            }
            target = GetParameterValue<CharacterActorController>("character");
        }
    }
}
