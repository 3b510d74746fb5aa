/*
 * Waits for the named int assignation manager to have a free item, then assigns the character to
 * it. It publishes that item's view and animator paths as "viewPath" and "animatorPath". The view
 * path is the levelable path when the item has a leveler and the plain path otherwise. Services
 * are cached after the first run, while the character is re-read every time.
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
    public class DetermineCharacterViewForAvailableSubTask : AbstractSubTask {

        private GameItemFacade itemFacade;
        private IAssignationManager<int> assignationManager;
        private CharacterActorController target;

        public DetermineCharacterViewForAvailableSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}
        
        public override IEnumerator Update() {
            Setup();
            // Polls once per frame with no timeout, so the task can take several frames, matching
            // AtOnce returning false.
            while(!assignationManager.HasItemAvailable()) {
                yield return null;
            }
            if(!assignationManager.HasItemAvailable()) {
                throw new Exception(string.Format("The assignationManager: [{0}] hasn't available item for character: [{1}]",
                    assignationManager, target.name));
            }
            var code = assignationManager.Assign(target);
            // A returned code of 0 is treated as no item assigned and raises an exception.
            if(code == 0) {
                throw new Exception(string.Format("The assignationManager: [{0}] hasn't available item for character: [{1}]",
                        assignationManager, target.name));
            }
            string viewPath;
            // Example: a code whose item has a leveler gives ResolveLevelablePath(code); one
            // without a leveler gives ResolvePath(code). The animator path comes from
            // ResolveAnimatorPath in both cases.
            if(itemFacade.HasLeveler(code)) {
                viewPath = itemFacade.ResolveLevelablePath(code);
            } else {
                viewPath = itemFacade.ResolvePath(code);
            }
            var animatorPath = itemFacade.ResolveAnimatorPath(code);

            SetParameterValue("viewPath", viewPath);
            SetParameterValue("animatorPath", animatorPath);
        }

        public override bool AtOnce() {
            return false;
        }

        private void Setup() {
            if(assignationManager == null) {
                var managerDependency = GetParameterValue<string>("manager");
                assignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerDependency);
                itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
            }
            target = GetParameterValue<CharacterActorController>("character");
        }
    }
}
