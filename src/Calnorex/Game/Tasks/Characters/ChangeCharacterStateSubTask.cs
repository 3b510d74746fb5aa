/*
 * Switches the target character to the integer state given in the "state" parameter and finishes
 * after a single yield.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Tasks.Characters {
    public class ChangeCharacterStateSubTask : AbstractSubTask {
        private CharacterActorController target;
        private int state;

        public ChangeCharacterStateSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {
        }

        public override IEnumerator Update() {
            Setup();
            target.ChangeToState(state);
            yield return null;
        }

        public override bool AtOnce() {
            return true;
        }

        /// <summary>
        /// Both values are read fresh from the parameters on every run.
        /// </summary>
        private void Setup() {
            target = GetParameterValue<CharacterActorController>("target");
            state = GetParameterValue<int>("state");
        }
    }
}
