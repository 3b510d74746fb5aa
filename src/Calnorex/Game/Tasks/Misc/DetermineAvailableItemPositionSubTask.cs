/*
 * Chooses an item id through the named manager's GetItemAvailable and works out the tile to walk
 * to for that item. The tile comes from the "Entrance" anchor when one exists and
 * entranceAvailable is true, and from the item's position otherwise. The lookup is retried each
 * frame until the item's controller is registered, and every attempt is written to "position".
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Characters.Managers;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Items;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineAvailableItemPositionSubTask : AbstractSubTask
	{
		private GameItemFacade itemFacade;

		private IAssignationManager<int> characterAssignationManager;

		private CharacterActorController target;

		private TilePosition position;

		private bool entranceAvailable;

		public DetermineAvailableItemPositionSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			int id = characterAssignationManager.GetItemAvailable();
			Item item = itemFacade.GetItem(id);
			position = null;
			while (position == null)
			{
				position = DeterminePosition(item);
				SetParameterValue("position", position);
				// The loop keeps waiting for ItemControllersMap to have a controller for this
				// item.
				if (position == null)
				{
					yield return null;
				}
			}
		}

		private TilePosition DeterminePosition(Item item)
		{
			TilePosition newPosition = null;
			ItemController<GameItemFacade> itemController = ((ItemController<GameItemFacade>)ItemControllersMap.Instance.GetItemController(item.Id));
			if (itemController != null)
			{
				Transform entrance = itemController.viewController.TryGetAnchor("Entrance");
				if (entrance != null && entranceAvailable)
				{
					Vector3 itemTile = entrance.position;
					// Truncates the world x and z, so an entrance at (7.4, 0, 2.9) gives the tile
					// (7, 2).
					newPosition = new TilePosition((int)itemTile.x, (int)entrance.position.z);
				}
				else
				{
					newPosition = item.Position;
				}
			}
			return newPosition;
		}

		public override bool AtOnce()
		{
			// Returns true only once a tile has been found.
			return position != null;
		}

		private void Setup()
		{
			target = GetParameterValue<CharacterActorController>("target");
			string managerName = GetParameterValue<string>("manager");
			characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerName);
			itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			entranceAvailable = TryGetParameterValue<bool>("entranceAvailable", true);
		}
	}
}
