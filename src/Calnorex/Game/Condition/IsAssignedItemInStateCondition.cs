/*
 * Tests whether the item assigned to a configured character is in one of a comma-separated list of
 * base states. Setup resolves the integer-keyed assignation manager, tries to find the item id
 * without failing, and parses the state list. Accomplished retries the lookup, this time throwing,
 * when no item was found yet. An item id of 0 means no item has been resolved. State-change events
 * are subscribed per item id and call Change, so the owner re-reads Accomplished.
 */
using UnityEngine;
using System.Collections.Generic;
using Calnorex.Game.Characters.Managers;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Events;
using Calnorex.Game.Characters.Controller;
using Calnorex.Commons.Events.States;
using Calnorex.Game.Events;
using Calnorex.Game.Facades.Items;

namespace Calnorex.Game.Condition{

    public class IsAssignedItemInStateCondition : PausableCondition{

		public BasicEventManager BasicEventManager {private get; set;}

        public GameItemFacade ItemFacade { private get; set; }

        private IAssignationManager<int> characterAssignationManager;
        private HashSet<string> states;
        private int itemId;

		public override void Initiate (){
			base.Initiate ();
			Setup ();
		}

		public override void Finalise (){
			base.Finalise();
            BasicEventManager.RemoveHandler<ChangeStateEventArgs>(HandleStateChanged, itemId);
		}

		public override bool Accomplished (){
            // This retry covers a character that got its assignation after Initiate, and attaches
            // the handler here. If there is still no assignation, an ArgumentNullException is
            // raised.
            if(itemId == 0)
            {
                this.SetupItem(true);
            }

			bool current = false;
            if(itemId != 0)
            {
                string currentState = this.ItemFacade.GetCurrentBaseStateName(itemId);
                current = this.states.Contains (currentState);
            }
			return DoInvert (current);
		}

		private void Setup (){
			if (characterAssignationManager == null){
				string manager = Properties["manager"].GetValue<string>();
                this.characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(manager);
            }
            // Reset before the lookup, so a character without an assignation leaves 0 rather than
            // a stale id from an earlier run.
            this.itemId = 0;
            this.SetupItem(false);
            this.SetState();
        }

        private void SetupItem(bool throwError)
        {
            CharacterActorController character = Properties["character"].GetValue<CharacterActorController>();
            if (characterAssignationManager.HasAssignation(character))
            {
                // GetAssignation writes itemId directly, and the handler is attached only when it
                // reports success.
                if (characterAssignationManager.GetAssignation(character, out itemId))
                {
                    BasicEventManager.AddHandler<ChangeStateEventArgs>(HandleStateChanged, itemId);
                }
            }
            else if (throwError)
            {
                throw new System.ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] for character: [{1}] in state: [{2}]", characterAssignationManager, character.name, character.CurrentStateName));
            }
        }

        private void SetState()
        {
            string states = Properties["states"].GetValue<string>();
            // Split keeps whitespace, so "idle, built" stores " built" with its leading space, and
            // that will not match "built".
            this.states = new HashSet<string>(states.Split(','));
        }


        private void HandleStateChanged(object sender, ChangeStateEventArgs e)
        {
            string currentState = this.ItemFacade.GetCurrentBaseStateName(itemId);
            bool stateOk = this.states.Contains (currentState);
            this.Change();
        }

    }
}
