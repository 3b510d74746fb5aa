/*
 * Activates an item controller on tap. Tap sets a trigger, and the single idle state, run from
 * Updating, turns it into Controller.Activate.
 */
using UnityEngine;
using Calnorex.Commons.Actors;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.FSM;


    public class ProducerInteractionStrategy : InteractionStrategy
    {
        private const int STATE_IDLE = 0;
		protected FiniteStateMachine fsm;

		public IItemController Controller {
            // The cast throws if the assigned controller does not implement IItemController.
            get { return (IItemController) base.Controller; }
        }

        public override void Tap(Vector3 hitPos)
        {
            fsm.SetTrigger("tap");
        }

        protected override void Init()
        {
			base.Init();
			CreateFSM();
        }

		protected override void Updating() {
			// The machine runs before the base update in each Updating call.
			fsm.Update();
			base.Updating();
		}

		private void CreateFSM()
		{
			fsm = new FiniteStateMachine();
			fsm.AddState(STATE_IDLE, "Idle").SetInStateMethod(StateIdle);
			fsm.SetInitialState(STATE_IDLE);
		}

		private void StateIdle() {
			if (fsm.GetTrigger("tap")) {
				Controller.Activate();
			}
		}
    }
