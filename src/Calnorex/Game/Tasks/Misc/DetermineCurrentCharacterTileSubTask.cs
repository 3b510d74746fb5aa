/*
 * Converts the target character's world position to a tile by truncating x and z, and writes it as
 * "tile".
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineCurrentCharacterTileSubTask : AbstractSubTask
	{
		public DetermineCurrentCharacterTileSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			var character = GetParameterValue<CharacterActorController>("target");
			var position = character.GetPosition();
			int x = (int)position.x;
			int y = (int)character.GetPosition().z;
			// World z becomes tile y, so (4.9, 0, 2.3) gives the tile (4, 2).
			SetParameterValue("tile", new TilePosition(x, y));
			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}
	}
}
