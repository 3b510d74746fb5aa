/*
 * Tracks whether the first item with a given view tag on the current grid is in the middle of a
 * move. Setup finds that item and subscribes to its start, end and cancel move events. A start
 * sets the flag, an end or cancel clears it, and each one calls Change so the owner re-reads
 * Accomplished. If no item has the tag, itemId stays 0 and the flag stays false.
 */
using UnityEngine;

using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Events.Interaction;
using Calnorex.Commons.Events;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Service.Grid;
using System.Collections.Generic;
using Calnorex.Commons.Models.Items;
using System.Collections;
using Calnorex.Commons.PathFinding.Map;

namespace Calnorex.Game.Condition{
	public class IsItemStartMovingByTagCondition : PausableCondition{

		public BasicEventManager BasicEventManager {private get; set;}
        public IGameGridService GridService { private get; set; }
        public PathFindingMapManager MapManager { private get; set; }
        

        /// <summary>
        /// Starts false, so a move already in progress at Initiate is not seen until the next move
        /// event.
        /// </summary>
        private bool isMoving;
		private int itemId;
        private string tag;
        
		public override void Initiate (){
			this.Setup();
			base.Initiate ();
		}

		public override void Finalise (){

			base.Finalise ();
			// Handlers are removed only for a positive id. When Setup found no item, the id is
			// still 0 and there is nothing to remove.
			if(this.itemId > 0)
			{
				BasicEventManager.RemoveHandler<StartMoveItemEventArgs>(OnStartMoving, itemId);
                BasicEventManager.RemoveHandler<CancelMoveItemEventArgs>(OnCancelMoving, itemId);
                BasicEventManager.RemoveHandler<MoveItemEventArgs>(OnEndMoving, itemId);
            }
		}

		public override bool Accomplished() {
			return DoInvert (isMoving);
		}

        private void Setup()
        {
            this.tag = Properties["tag"].GetValue<string>();
            IList<Item> items = GridService.GetItemsByViewTag(this.MapManager.CurrentGridCode, this.tag);
            if ((items != null) && (items.Count > 0))
            {
                this.itemId = items[0].Id;
                BasicEventManager.AddHandler<StartMoveItemEventArgs>(OnStartMoving, itemId);
                BasicEventManager.AddHandler<CancelMoveItemEventArgs>(OnCancelMoving, itemId);
                BasicEventManager.AddHandler<MoveItemEventArgs>(OnEndMoving, itemId);
            }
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
