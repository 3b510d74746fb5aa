/*
 * Condition that is met when some item on the current grid that carries the configured view tag is
 * in the configured state. It listens for items added to or removed from the grid. It passes on a
 * change only for items matching both tag and state, so the listener then calls Accomplished
 * again.
 */
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Messenger;
using Calnorex.Game.Service.Grid;

namespace Calnorex.Game.Condition
{
	public class ExistItemInStateCondition : PausableCondition
	{
		public IGameGridService GridService { private get; set; }
		public GameItemFacade ItemFacade { private get; set; }
		public MessengerManager Messenger { private get; set; }

		public PathFindingMapManager MapManager { private get; set; }

		private string settedState;
		private string tag;
		
		public override void Initiate()
		{
			Messenger.SuscribeListener(MessageType.AddedItemToGrid, Change);
			Messenger.SuscribeListener(MessageType.RemovedItemToGrid, Change);
			base.Initiate();
			Setup();
		}

		public override void Finalise()
		{
			base.Finalise();
			Messenger.UnsuscribeListener(MessageType.AddedItemToGrid, Change);
			Messenger.UnsuscribeListener(MessageType.RemovedItemToGrid, Change);
		}
		
		public override bool Accomplished()
		{
			
			// Items are searched on MapManager.CurrentGridCode, so the result follows whichever
			// grid is current at call time. A null list counts as no match.
			IList<Calnorex.Commons.Models.Items.Item> items = GridService.GetItemsByViewTag(MapManager.CurrentGridCode, tag);
			bool result = false;
			
			if(items!=null)
			{
				foreach(Calnorex.Commons.Models.Items.Item es in items)
				{
					string state = ItemFacade.GetCurrentStateName(es);
					if(state==settedState)
					{
						result = true;
						break;
					}
				}
			}
			
			return DoInvert(result);
		}
		
		private void Setup()
		{
			tag = Properties["tag"].GetValue<string>();
			settedState = Properties["state"].GetValue<string>();
		}

		/// <summary>
		/// Overrides the message form of Change, which both grid subscriptions target. Items that
		/// fail either the tag or the state check are ignored.
		/// </summary>
		protected override void Change(Message message)
		{
			Calnorex.Commons.Models.Items.Item item = (Calnorex.Commons.Models.Items.Item)message.Data;
			if(ItemFacade.HasViewTag(item.Id,tag) && ItemFacade.GetCurrentStateName(item)==settedState)
				base.Change(message);
		}
	}
}
