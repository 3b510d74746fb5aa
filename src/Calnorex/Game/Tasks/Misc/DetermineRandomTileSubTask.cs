/*
 * Writes a random position from the pathfinder manager into the "tile" parameter once a
 * pathfinding map exists. Setup resolves both managers and tries the map once. Update then polls
 * GetMap while the map is still null.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Commons.Injection;
using Calnorex.Commons.PathFinding.Map.Implementation;
using System;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineRandomTileSubTask : AbstractSubTask
	{
		public DetermineRandomTileSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		private PathFindingMapManager mapManager;
		private PathFinderManager pathFinderManager;
		private AbstractMap map;

		private static System.Random random = new System.Random();

		public override IEnumerator Update()
		{
			Setup();

			// Each pass yields after the lookup, so a map found inside the loop still costs one
			// frame before the tile is set.
			while (map == null)
			{
				map = mapManager.GetMap();

				yield return null;
			}

			SetParameterValue("tile", pathFinderManager.GetRandomPosition());
		}

		private void Setup()
		{
			mapManager = Context.Instance.GetObject<PathFindingMapManager>("mapManager");
			pathFinderManager = Context.Instance.GetObject<PathFinderManager>("pathfinderManager");
			map = mapManager.GetMap();
		}
	}
}
