/*
 * Finds the tile a character should walk to for the item it is assigned to. The item id comes from
 * the named assignation manager, and a missing assignation throws. The tile is then taken from the
 * item controller's "Entrance" anchor, or from the item's own position, and is retried every frame
 * until the controller exists. Each attempt, including a null result, is written to "position".
 */
using System;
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
	public class DetermineAssignedItemPositionSubTask : AbstractSubTask
	{
		private GameItemFacade itemFacade;

		private IAssignationManager<int> characterAssignationManager;

		private CharacterActorController target;

		private TilePosition position;

		private bool entranceAvailable;

		public DetermineAssignedItemPositionSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();

			int id;
			bool assignedFor = characterAssignationManager.GetAssignation(target, out id);
			if (!assignedFor)
			{
				throw new ArgumentNullException(string.Format("Couldn't found an assignation on assignationManager [{0}] for character: [{1}] in state: [{2}]", characterAssignationManager, target.name, target.CurrentStateName));
			}

			Item item = itemFacade.GetItem(id);
			position = null;
			// The loop keeps waiting while ItemControllersMap has no controller for the item yet.
			while (position == null)
			{
				position = DeterminePosition(item);
				SetParameterValue("position", position);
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
					// Truncates the world x and z. An entrance at (3.7, 0, 5.2) gives the tile (3,
					// 5).
					newPosition = new TilePosition((int)itemTile.x, (int)entrance.position.z);
				}
				else
				{
					// Used when there is no Entrance anchor or when entranceAvailable is false.
					newPosition = item.Position;
				}
			}
			return newPosition;
		}

		public override bool AtOnce()
		{
			// Becomes true only after a position has been found.
			return position != null;
		}

		private void Setup()
		{
			target = GetParameterValue<CharacterActorController>("target");
			string managerName = GetParameterValue<string>("manager");
			characterAssignationManager = Context.Instance.GetObject<IAssignationManager<int>>(managerName);
			itemFacade = Context.Instance.GetObject<GameItemFacade>("itemFacade");
			// Defaults to true, which prefers the entrance.
			entranceAvailable = TryGetParameterValue<bool>("entranceAvailable", true);
		}
	}
}
