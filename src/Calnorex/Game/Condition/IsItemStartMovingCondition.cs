/*
 * Tracks whether the item assigned to a configured character is currently being moved. If the
 * assignation already exists at Initiate, start, end and cancel move handlers are attached for
 * that item. Otherwise an assigned-character subscription waits for the manager to assign one, and
 * is dropped once the handlers are attached. The isMoving flag is set on start and cleared on end
 * or cancel, each followed by Change. Only the item reference is kept, for unsubscribing in
 * Finalise.
 */
using UnityEngine;

using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Events.Interaction;
using Calnorex.Commons.Events;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Messenger;

namespace Calnorex.Game.Condition{

	public class IsItemStartMovingCondition : PausableCondition{

		public BasicEventManager BasicEventManager {private get; set;}

        public MessengerManager Messenger { private get; set; }
        public GameItemFacade ItemFacade { private get; set; }

        private CharacterAssignationManager characterAssignationManager;

        /// <summary>
        /// Starts false and is changed only by move events, so a move already under way when the
        /// handlers attach reads as not moving.
        /// </summary>
        private bool isMoving;

		Calnorex.Commons.Models.Items.Item item;

		
		public override void Initiate (){
            this.Setup();
			base.Initiate ();
		}

		public override void Finalise (){

			base.Finalise ();
            // This unsubscribe runs in every case, which covers an assignment that never arrived
            // and a listener that is still registered.
            Messenger.UnsuscribeListener(MessageType.AssignedCharacter, onAssignedCharacter);
			if(item != null)
			{
				BasicEventManager.RemoveHandler<StartMoveItemEventArgs>(OnStartMoving, item.Id);
                BasicEventManager.RemoveHandler<CancelMoveItemEventArgs>(OnCancelMoving, item.Id);
				BasicEventManager.RemoveHandler<MoveItemEventArgs>(OnEndMoving, item.Id);
			}
		}

		public override bool Accomplished() {
			return DoInvert (this.isMoving);
		}

        private void Setup (){
			if (this.characterAssignationManager == null)
			{
                var manager = Properties["manager"].GetValue<string>();
                this.characterAssignationManager = Calnorex.Commons.Injection.Context.Instance.GetObject<CharacterAssignationManager>(manager);
            }
            if (!ListenMovement())
            {
                Messenger.SuscribeListener(MessageType.AssignedCharacter, onAssignedCharacter);
            }
		}

        private void onAssignedCharacter(Message message){
            // Only assignments from this condition's manager retry the lookup. If the character
            // still has none, the listener stays subscribed.
            if (message.Sender.Equals(characterAssignationManager))
            {
                if(this.ListenMovement())
                {
                    Messenger.UnsuscribeListener(MessageType.AssignedCharacter, onAssignedCharacter);
                }
            }
        }

        private bool ListenMovement()
        {
            CharacterActorController character = Properties["character"].GetValue<CharacterActorController>();
            if (characterAssignationManager.HasAssignation(character))
            {
                int itemId = this.GetItemId(character);
                BasicEventManager.AddHandler<StartMoveItemEventArgs>(OnStartMoving, itemId);
                BasicEventManager.AddHandler<MoveItemEventArgs>(OnEndMoving, itemId);
                BasicEventManager.AddHandler<CancelMoveItemEventArgs>(OnCancelMoving, itemId);
                return true;
            }
            return false;
        }

        private int GetItemId(CharacterActorController character)
        {
            int itemId;
            if (characterAssignationManager.GetAssignation(character, out itemId))
            {
                // Stores the item so that Finalise can remove the handlers by item.Id.
                item = ItemFacade.GetItem(itemId);
            }
            else
            {
                // Reached only if GetAssignation fails after HasAssignation has succeeded.
                throw new System.ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] for character: [{1}] in state: [{2}]", this.characterAssignationManager, character.name, character.CurrentStateName));
            }
            return itemId;
        }
		
		private void OnStartMoving(object sender, StartMoveItemEventArgs e)
		{
			this.isMoving = true;
			Change ();
		}

		private void OnEndMoving(object sender, MoveItemEventArgs e)
		{
			this.isMoving = false;
			Change ();
		}

        private void OnCancelMoving(object sender, CancelMoveItemEventArgs e)
        {
            this.isMoving = false;
            Change();
        }

	}
}
