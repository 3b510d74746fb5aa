/*
 * Reports whether a named assignation manager has an item available, asking the manager on every
 * Accomplished call. Setup runs before base.Initiate, so the manager is resolved and the change
 * subscription exists before the base initialisation runs. Only change messages whose sender is
 * that manager call Change.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Events;
using Calnorex.Game.Messenger;
using Calnorex.Game.Characters.Managers;

namespace Calnorex.Game.Condition{

	public class IsItemAvailableCondition : PausableCondition{

		public MessengerManager Messenger { private get; set; }

        private IBaseAssignationManager characterAssignationManager;
        private string managerInstace;

		public override void Initiate (){
			Setup ();
			base.Initiate ();
		}

		public override void Finalise (){
			base.Finalise ();
			Messenger.UnsuscribeListener (MessageType.ChangedCharacterAssignation, OnChangeAssignation);
		}

		public override bool Accomplished () {
			bool has = characterAssignationManager.HasItemAvailable();
			return DoInvert (has);
		}

		private void Setup (){
			if (this.characterAssignationManager == null){
                managerInstace = Properties["manager"].GetValue<string>();
                this.characterAssignationManager = Context.Instance.GetObject<IBaseAssignationManager>(managerInstace);
            }
            Messenger.SuscribeListener (MessageType.ChangedCharacterAssignation, OnChangeAssignation);
		}

		private void OnChangeAssignation(Message message){
            // The cast to object forces reference equality between the message sender and this
            // manager instance.
            if ((object)this.characterAssignationManager == message.Sender)
            {
                Change();
			}
		}

	}
}
