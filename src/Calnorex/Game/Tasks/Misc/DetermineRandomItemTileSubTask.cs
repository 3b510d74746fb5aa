/*
 * Picks a random grid item with a given view tag, optionally filtered by state, and writes a
 * target tile for it into the "tile" parameter. Update first resolves services and parameters
 * through Setup and then selects the item. It then yields each frame until the item's controller
 * is registered, because the position is read from that controller's view. The tile comes from an
 * "Entrance" anchor when the view has one, otherwise from the item's own position. AtOnce reports
 * false until a position is stored.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Service.Grid;
using Calnorex.Game.Facades.Items;
using System;
using UnityEngine;
using Calnorex.Game.Items;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Map;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineRandomItemTileSubTask : AbstractSubTask
	{
		public DetermineRandomItemTileSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		/// <summary>
		/// Setter-only injection; Setup fills any of these that are still null from the Context by
		/// name.
		/// </summary>
		[Inject]
		public IGameGridService GridService
		{
			private get;
			set;
		}

		[Inject]
		public GameItemFacade ItemFacade
		{
			private get;
			set;
		}

		[Inject]
		public PathFindingMapManager MapManager
		{
			private get;
			set;
		}

		/// <summary>
		/// Filled by Setup; a null or empty state means no state filter.
		/// </summary>
		private string tag;
		private string state;
		private TilePosition position;

		public override IEnumerator Update()
		{
			Setup();

			var item = GetItem();

			// Waits frame by frame until the item's controller exists.
			position = null;
			while (ItemControllersMap.Instance.GetItemController(item.Id) == null)
			{
				yield return null;
			}

			position = DeterminePosition(item);

			SetParameterValue("tile", position);

			yield return null;
		}

		public override bool AtOnce()
		{
			// Counts as instant only once a position was found, so the wait above spans frames.
			return position != null;
		}

		private Item GetItem()
		{
			// Items are looked up on the current pathfinding grid only.
			var items = GridService.GetItemsByViewTag(MapManager.CurrentGridCode, tag);

			if (items == null)
			{
				throw new ArgumentNullException(string.Format("No items tagged by '{0}'", tag));
			}

			var list = new List<Item>();

			foreach (var item in items)
			{
				// With no state filter every tagged item qualifies; otherwise the item's current
				// state name must match exactly.
				if (string.IsNullOrEmpty(state) || state == ItemFacade.GetCurrentStateName(item.Id))
				{
					list.Add(item);
				}
			}

			var random = new System.Random();

			// The upper bound is exclusive, so with three matches the index is 0, 1 or 2. An empty
			// list makes Next(0, 0) return 0, and the indexing then throws
			// ArgumentOutOfRangeException.
			var index = random.Next(0, list.Count);

			var itemReturn = list[index];

			return itemReturn;
		}

		private TilePosition DeterminePosition(Item item)
		{
			// The cast requires the registered controller to be an ItemController<GameItemFacade>;
			// any other type throws InvalidCastException.
			var controller = (ItemController<GameItemFacade>) ItemControllersMap.Instance.GetItemController(item.Id);

			var anchor = controller.viewController.TryGetAnchor("Entrance");

			TilePosition position;

			if (anchor != null)
			{
				var v3 = anchor.position;

				// World x and z are truncated toward zero, so an anchor at (4.7, 0, -1.2) gives
				// tile (4, -1).
				position = new TilePosition((int)v3.x, (int) anchor.position.z);
			}
			else
			{
				position = item.Position;
			}

			return position;
		}

		private void Setup()
		{
			if (GridService == null) 
			{
				GridService = Context.Instance.GetObject<IGameGridService>("gridService");
			}

			if (ItemFacade == null)
			{
				ItemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			}

			if (MapManager == null) 
			{
				MapManager = Context.Instance.GetObject<PathFindingMapManager>("mapManager");
			}

			// tag is required; state is optional and defaults to null.
			tag = GetParameterValue<string>("tag");
			state = TryGetParameterValue<string>("state", null);
		}
	}
}
