/*
 * Detects whether the item assigned to a configured character has moved away from the position it
 * had when the assignation was found. If the character already has an assignation at Initiate,
 * movement events for that item are subscribed at once. Otherwise the condition waits for an
 * assigned-character message from its manager, then subscribes and stops listening for
 * assignments. GetItemId snapshots the item and its position, and Accomplished compares against
 * that snapshot. Until an item is found, the result is false before inversion.
 */
using UnityEngine;

using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Events.Interaction;
using Calnorex.Commons.Events;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Messenger;
using Calnorex.Game.Characters.Controller;
using Calnorex.Commons.Models.Grids;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Condition{

	public class IsItemMovedCondition : PausableCondition{

		public BasicEventManager BasicEventManager {private get; set;}
        public MessengerManager Messenger { private get; set; }
        public GameItemFacade ItemFacade { private get; set; }

        private CharacterAssignationManager characterAssignationManager;

        Calnorex.Commons.Models.Items.Item item;
        TilePosition position;
        
        
        
		public override void Initiate (){
            this.Setup();
			base.Initiate ();
		}

		public override void Finalise (){
			base.Finalise ();
            Messenger.UnsuscribeListener(MessageType.AssignedCharacter, onAssignedCharacter);
			if(item != null)
			{
				BasicEventManager.RemoveHandler<MoveItemEventArgs>(OnChangeAssignation, item.Id);
                BasicEventManager.RemoveHandler<CancelMoveItemEventArgs>(OnCancelMoving, item.Id);
            }
		}

		public override bool Accomplished() {
            bool moved = item == null ? false : !(item.Position == position);
			return DoInvert (moved);
		}

        private void Setup (){
			if (this.characterAssignationManager == null)
			{
                var manager = Properties["manager"].GetValue<string>();
                this.characterAssignationManager = Calnorex.Commons.Injection.Context.Instance.GetObject<CharacterAssignationManager>(manager);
            }
            // ListenMovement returns false only when no assignation exists yet, and that is
            // exactly when the message subscription is needed.
            if (!ListenMovement())
            {
                Messenger.SuscribeListener(MessageType.AssignedCharacter, onAssignedCharacter);
            }
		}

		private void OnChangeAssignation(object sender, MoveItemEventArgs e)
		{
            // A move that ends where it started does not trigger a re-check.
            if (e.FromPosition != e.ToPosition)
            {
                Change();
            }
		}

        private void OnCancelMoving(object sender, CancelMoveItemEventArgs e)
        {
            Change();
        }

        private void onAssignedCharacter(Message message){
            // Equals requires the sender to match this manager, so assignments from other managers
            // leave the subscription in place.
            if (message.Sender.Equals(characterAssignationManager))
            {
                if(this.ListenMovement())
                {
                    // Unsubscribing after success stops later assignments from re-snapshotting the
                    // item and adding the handlers again.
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
                BasicEventManager.AddHandler<MoveItemEventArgs>(this.OnChangeAssignation, itemId);
                // item.Id is set at this point, because GetItemId has just assigned item, and it
                // equals itemId.
                BasicEventManager.AddHandler<CancelMoveItemEventArgs>(OnCancelMoving, item.Id);
                return true;
            }
            return false;
        }

        private int GetItemId(CharacterActorController character)
        {
            int itemId;
            // The caller has already checked HasAssignation, so a failure here means the two
            // manager calls disagree, and that is raised as an exception.
            if (characterAssignationManager.GetAssignation(character, out itemId))
            {
                item = ItemFacade.GetItem(itemId);
                this.position = item.Position;
            }
            else
            {
                throw new System.ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] for character: [{1}] in state: [{2}]", this.characterAssignationManager, character.name, character.CurrentStateName));
            }
            return itemId;
        }

	}
}
