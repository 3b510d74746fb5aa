/*
 * Assigns the character through the fixed "characterAssignationUnitManager" taken from Context. It
 * takes the returned item code and publishes that item's levelable view path as "viewPath" in a
 * single step.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Tasks.Characters {
    public class DetermineCharacterViewSubTask : AbstractSubTask {

        private GameItemFacade itemFacade;
        private IAssignationManager<int> assignationManager;
        private CharacterActorController target;

        public DetermineCharacterViewSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }

        public override IEnumerator Update() {
            Setup();
            // Assign is called straight away and its code is used exactly as returned.
            int code = assignationManager.Assign(target);
            string viewPath = itemFacade.ResolveLevelablePath(code);

            SetParameterValue("viewPath", viewPath);
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }

        private void Setup() {
            // The services are fetched once and kept on the instance for later runs.
            if(assignationManager == null) {
                assignationManager = Context.Instance.GetObject<IAssignationManager<int>>("characterAssignationUnitManager");
                itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
            }
            target = GetParameterValue<CharacterActorController>("character");
        }
    }
}
