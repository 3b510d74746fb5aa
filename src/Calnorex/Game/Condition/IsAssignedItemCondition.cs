/*
 * Reports whether a configured character currently holds an assignation in a named assignation
 * manager, and re-checks when that manager announces an assignment. Initiate resolves the manager
 * and character from Properties and subscribes to two messenger message types, and Finalise
 * unsubscribes both. Accomplished asks the manager directly on every call, so no assignment state
 * is cached here. Messages from any other sender are ignored.
 */
using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Game.Messenger;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Condition{

	public class IsAssignedItemCondition : PausableCondition{

		public MessengerManager Messenger {private get; set;}

		private IBaseAssignationManager characterAssignationManager;
        private CharacterActorController target;

		public override void Initiate (){
			base.Initiate ();
			Setup ();
		}

		public override void Finalise (){
			base.Finalise ();
            Messenger.UnsuscribeListener (MessageType.AssignedCharacter, onAssignationChage);
			Messenger.UnsuscribeListener (MessageType.ChangedCharacterAssignation, onAssignationChage);
		}

		public override bool Accomplished () {
			bool has = characterAssignationManager.HasAssignation(target);
			return DoInvert (has);
		}

		private void Setup (){
			// The manager is looked up only once. A later Initiate reuses it, but still re-reads
			// the character and subscribes again.
			if (characterAssignationManager == null){
				string manager = Properties["manager"].GetValue<string>();
                this.characterAssignationManager = Context.Instance.GetObject<IBaseAssignationManager>(manager);
			}
			target = Properties["character"].GetValue<CharacterActorController>();
            Messenger.SuscribeListener (MessageType.AssignedCharacter, onAssignationChage);
			Messenger.SuscribeListener (MessageType.ChangedCharacterAssignation, onAssignationChage);
		}

        private void onAssignationChage(Message message)
        {
            // The cast to object makes this a reference comparison, so only messages sent by this
            // exact manager instance trigger a re-check.
            if(message.Sender == (object)characterAssignationManager)
            {
                Change();
            }
        }
	}

}
