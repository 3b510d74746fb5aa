/*
 * Compares how many characters a named character manager holds with the weighted count of items on
 * the current grid that carry any of a set of view tags. It is true when there are fewer
 * characters than weighted items. Character add and remove messages, and item place, remove and
 * transform events, trigger re-evaluation, filtered to this manager or to items with a matching
 * tag. The Manager getter runs Setup itself when no manager is set yet.
 */
using UnityEngine;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Events;
using Calnorex.Game.Facades.Grids;
using Calnorex.Game.Messenger;
using Calnorex.Game.Characters.Managers;
using System.Collections.Generic;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Events.Items;
using Calnorex.Commons.PathFinding.Map;

namespace Calnorex.Game.Condition{
    public class ItemOnGridQuantityCondition : PausableCondition{

        public GeneralCharacterManager GeneralManager { private get; set; }
        public MessengerManager Messenger { private get; set; }
        public BasicEventManager BasicEventManager { private get; set; }
        public GameGridFacade GridFacade { private get; set; }
        public GameItemFacade ItemFacade { private get; set; }
        public PathFindingMapManager MapManager { private get; set; }

        private HashSet<string> tags;
		private CharacterManager manager;
        /// <summary>
        /// Multiplier applied to the item count. Setup replaces a zero or negative configured value
        /// with 1.
        /// </summary>
        private int proportion = 1;

        public CharacterManager Manager{
            // On this lazy path, Setup does more than set the manager: it also parses the tags and
            // registers the listeners.
            private get{
                if( manager == null ){
                    this.Setup();
                }
                return this.manager;
            }
            set{
                this.manager = value;
            }
        }


		public override void Finalise (){
			base.Finalise ();
            Messenger.UnsuscribeListener (MessageType.AddedCharacter, Change);
            Messenger.UnsuscribeListener (MessageType.RemovedCharacter, Change);
            BasicEventManager.RemoveHandler<PlaceItemEventArgs>(OnItemAdded);
            BasicEventManager.RemoveHandler<RemovePlacedItemEventArgs>(OnItemRemoved);
            BasicEventManager.RemoveHandler<TransformItemEventArgs>(OnItemATransformed);
        }

		public override void Initiate (){
			base.Initiate ();
			Setup ();
		}

		public override bool Accomplished() {
			int characterCount = this.Manager.characters.Count;
			int itemCount = this.GetItemQuantity();
			// Example: 3 characters against 2 tagged items with proportion 2 (weighted count 4)
			// gives 3 < 4, so true. With 4 characters it is false.
			bool lower = characterCount < itemCount;
			return DoInvert(lower);
		}

        private int GetItemQuantity()
        {
            int itemQ = 0;
            foreach (string tag in this.tags)
            {
                // Each tag is queried separately, so an item carrying several of the tags is
                // counted once per matching tag.
                IList<Item> items = this.GridFacade.GetItemsByViewTag(this.MapManager.CurrentGridCode, tag);
                if(items != null)
                {
                    itemQ += items.Count;
                }
            }
            return itemQ * this.proportion;
        }


		private void Setup(){
            this.SetupTags();
            this.SetupListeners();
            this.manager = GeneralManager.GetManager (Properties ["manager"].GetValue<string>());
            int inputPropotion = Properties["proportion"].GetValue<int>();
            // Example: a proportion of 0 or -2 becomes 1, and 3 stays 3.
            this.proportion = inputPropotion <= 0 ? 1 : inputPropotion;
        }

        private void SetupTags()
        {
            // Split keeps spaces, so tags must be listed without blanks after the commas in order
            // to match.
            string[] tagList = Properties["tags"].GetValue<string>().Split(',');
            this.tags = new HashSet<string>(tagList);
        }

        private void SetupListeners()
        {
            Messenger.SuscribeListener (MessageType.AddedCharacter, Change);
            Messenger.SuscribeListener (MessageType.RemovedCharacter, Change);
            BasicEventManager.AddHandler<PlaceItemEventArgs>(OnItemAdded);
            BasicEventManager.AddHandler<RemovePlacedItemEventArgs>(OnItemRemoved);
            BasicEventManager.AddHandler<TransformItemEventArgs>(OnItemATransformed);
        }

        private void OnItemAdded(object sender, PlaceItemEventArgs e)
        {
            if (this.HasTag(e.Item.Code))
            {
                this.Change();
            }
        }

        private void OnItemATransformed(object sender, TransformItemEventArgs e)
        {
            // Only the resulting item's code is checked, so transforming a tagged item into an
            // untagged one does not call Change.
            if (this.HasTag(e.ToItem.Code))
            {
                this.Change();
            }
        }

        private void OnItemRemoved(object sender, RemovePlacedItemEventArgs e)
        {
            if (this.HasTag(e.Item.Code))
            {
                this.Change();
            }
        }

        /// <summary>
        /// Returns true as soon as any configured tag applies to the item code.
        /// </summary>
        private bool HasTag(int code)
        {
            foreach (string tag in this.tags)
            {
                if (this.ItemFacade.HasViewTag(tag, code))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This overrides the messenger callback used for character messages, so only this
        /// manager's add and remove messages cause re-evaluation. Reading Manager may run Setup
        /// first.
        /// </summary>
        protected override void Change(Message message){
            if( message.Sender == this.Manager ){
                base.Change(message);
            }
        }
	}
}
