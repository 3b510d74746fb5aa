/*
 * Watches a list of conditions and, once every one reports accomplished, forces the state machine
 * into the To state after writing PostTo to the owner's ForcedTransitionTo. Initiate subscribes to
 * each condition and starts it, and every change notification re-runs Eval, so the transition
 * fires as soon as the last condition is met. Terminate unsubscribes and finalises the conditions,
 * while Pause and Resume pass straight through to them. Owner must be set before a transition can
 * fire, because PerformTransition writes to it.
 */
using System.Collections.Generic;
using Calnorex.Commons.FSM;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Condition;

namespace Calnorex.Game.State.Transition {
    public class TransitionStateProcessor {
        private FiniteStateMachine fsm;
        private List<AbstractCondition> conditions;
        /// <summary>
        /// Starts at -1, but the constructor always overwrites it with the given postTo.
        /// </summary>
        private int postTo = -1;

        public TransitionStateProcessor(int to, int postTo, List<AbstractCondition> conditions, FiniteStateMachine fsm) {
            To = to;
            this.conditions = conditions;
            this.fsm = fsm;
            this.postTo = postTo;
        }

        public List<AbstractCondition> Conditions {
            get {
                return conditions;
            }
            private set {
                conditions = value;
            }
        }

        public CharacterActorController Owner {
            private get;
            set;
        }


        public int To {
            get;
            set;
        }

        public int PostTo {
            get {
                return postTo;
            }
        }

        public void Initiate() {
            SetupConditions();
        }

        public void Terminate() {
            FinalizeConditions();
        }

        public void Pause() {
            PauseConditions();
        }

        public void Resume() {
            ResumeConditions();
        }

        /// <summary>
        /// Stops at the first unmet condition and returns false without transitioning. An empty
        /// list counts as met, so Eval transitions at once. Example: with A met and B unmet, A
        /// passes, B returns false and nothing changes.
        /// </summary>
        public bool Eval() {
            bool accomplished;
            foreach (var cond in conditions) {
                accomplished = cond.Accomplished();
                if (!accomplished)  {
                    return false;
                }
            }
            PerformTransition();
            return true;
        }

        /// <summary>
        /// ForcedTransitionTo is set before ChangeToState, so it already holds postTo when the
        /// machine switches. Update is called at once, so the new state runs within this same call
        /// rather than on a later tick.
        /// </summary>
        private void PerformTransition() {
            Owner.ForcedTransitionTo = postTo;
            fsm.ChangeToState(To);
            fsm.Update();
        }

        /// <summary>
        /// The listener is attached before Initiate, so a condition that reports a change while it
        /// starts still reaches Eval.
        /// </summary>
        private void SetupConditions() {
            foreach (var cond in conditions) {
                cond.ListenChange(ConditionChaged);
                cond.Initiate();
            }
        }

        private void FinalizeConditions() {
            foreach (var cond in conditions) {
                cond.UnlistenChange();
                cond.Finalise();
            }
        }

        private void PauseConditions() {
            foreach (var cond in conditions) {
                cond.Pause();
            }
        }

        private void ResumeConditions() {
            foreach (var cond in conditions) {
                cond.Resume();
            }
        }

        /// <summary>
        /// Ignores which condition changed and re-checks all of them.
        /// </summary>
        private void ConditionChaged(AbstractCondition condition) {
            Eval();
        }
    }
}
