/*
 * Detects whether the first item with a given view tag on the current grid has left the position
 * it held at Initiate. Setup looks the item up by tag, snapshots its Item object and TilePosition,
 * and listens for move and cancel-move events keyed by that item id. Each event only calls Change,
 * and Accomplished compares the item's current position with the snapshot. If no item carries the
 * tag, nothing is subscribed and the result stays false before inversion.
 */
using UnityEngine;

using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Events.Interaction;
using Calnorex.Commons.Events;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Characters.Controller;
using Calnorex.Commons.Models.Grids;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Service.Grid;
using Calnorex.Commons.Models.Items;
using System.Collections.Generic;
using Calnorex.Commons.PathFinding.Map;

namespace Calnorex.Game.Condition{
	public class IsItemMovedByTagCondition : PausableCondition{

		public BasicEventManager BasicEventManager {private get; set;}
        public GameItemFacade ItemFacade { private get; set; }
        public IGameGridService GridService { private get; set; }
        public PathFindingMapManager MapManager { private get; set; }

        private string tag;
        
        Item item;
        TilePosition position;
        
        
        
		public override void Initiate (){
            Setup();
			base.Initiate ();
		}

		public override void Finalise (){
			base.Finalise ();
            if (item != null)
            {
                BasicEventManager.RemoveHandler<MoveItemEventArgs>(OnItemMeved, item.Id);
                BasicEventManager.RemoveHandler<CancelMoveItemEventArgs>(OnCancelMoving, item.Id);
            }
		}

		public override bool Accomplished() {
            // Example: with a snapshot at (3,4) and the item now at (5,4), moved is true. If the
            // item is back at (3,4), moved is false again.
            bool moved = item == null ? false : !(item.Position == position);
			return DoInvert (moved);
		}

        private void Setup()
        {
            this.tag = Properties["tag"].GetValue<string>();
            IList<Item> items = GridService.GetItemsByViewTag(this.MapManager.CurrentGridCode, this.tag);
            if((items != null) && (items.Count > 0))
            {
                // Only the first match is used when several items share the tag.
                int itemId = items[0].Id;
                SetItem(itemId);
                BasicEventManager.AddHandler<MoveItemEventArgs>(OnItemMeved, itemId);
                BasicEventManager.AddHandler<CancelMoveItemEventArgs>(OnCancelMoving, itemId);
            }
        }


        private void SetItem (int id) {
            item = ItemFacade.GetItem(id);
            position = item.Position;
        }

        private void OnItemMeved(object sender, MoveItemEventArgs e)
        {
            Change();
        }

        private void OnCancelMoving(object sender, CancelMoveItemEventArgs e)
        {
            Change();
        }

	}
}
