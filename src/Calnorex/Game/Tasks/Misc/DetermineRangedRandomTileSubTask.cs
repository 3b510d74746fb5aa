/*
 * Chooses a tile near an origin and stores it in the "tile" parameter. Setup reads the managers,
 * the required range and an optional origin tile or world position. Update waits for a map and
 * then asks the pathfinder for a random destination from the origin. Only when that returns null
 * does it build a range-by-range square around the origin and shift it back inside the map. It
 * then draws random tiles until one is walkable.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Commons.Injection;
using UnityEngine;
using Calnorex.Commons.PathFinding.Map.Implementation;
using System;
using Calnorex.Commons.PathFinding;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineRangedRandomTileSubTask : AbstractSubTask
	{
		private PathFindingMapManager mapManager;
		private PathFinderManager pathFinderManager;
		private AbstractMap map;
		private System.Random random;
		private int range;
		private TilePosition originTile;
		private Vector3 originPosition;

		public DetermineRangedRandomTileSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();

			bool walkable = false;

			int x = 0;
			int y = 0;

			while (map == null)
			{
				map = mapManager.GetMap();
				yield return null;
			}

			var origin = GetOrigin();

			// The tile's y becomes the world z axis, with height 0.
			var dest = pathFinderManager.GetRandomDestination(new Vector3(origin.x, 0, origin.y));

			if (dest != null)
			{
				SetParameterValue("tile", dest);
			}
			else
			{
				// Integer division sets the offset: with range 5 and origin (10, 10), the square
				// is x 8 to 13 and y 8 to 13.
				var surface = new Rect(origin.x - range / 2, origin.y - range / 2, range, range);

				ProcessSurface(ref surface);

				// Draws until a walkable tile comes up. The loop yields after each miss, so it
				// spreads over frames.
				while (!walkable)
				{
					// Next excludes its upper bound, so in that example x and y fall in 8 to 12.
					x = random.Next((int)surface.xMin, (int)surface.xMax);
					y = random.Next((int)surface.yMin, (int)surface.yMax);

					walkable = map.IsWalkable(x, y);

					if (!walkable)
					{
						yield return null;
					}
				}

				SetParameterValue("tile", new TilePosition(x, y));
			}
		}

		private TilePosition GetOrigin()
		{
			TilePosition origin;

			// originTile wins. Otherwise originPosition x and z are truncated, and with neither
			// set the origin is (0,0).
			if (originTile != null)
			{
				origin = originTile;
			}
			else
			{
				origin = new TilePosition((int) originPosition.x, (int) originPosition.z);
			}

			return origin;
		}

		/// <summary>
		/// Keeps the square's size and only moves it. A negative minimum snaps to 0, and an
		/// overflow slides the square back by the excess: with Width 20, x 17 and xMax 22, x
		/// becomes 15. Each axis is adjusted on one side at most.
		/// </summary>
		private void ProcessSurface(ref Rect surface)
		{
			if (surface.xMin < 0)
			{
				surface.x = 0;
			}
			else if (surface.xMax > map.Width)
			{
				surface.x = surface.x - (surface.xMax - map.Width);
			}

			if (surface.yMin < 0)
			{
				surface.y = 0;
			}
			else if (surface.yMax > map.Length)
			{
				surface.y = surface.y - (surface.yMax - map.Length);
			}
		}

		private void Setup()
		{
			mapManager = Context.Instance.GetObject<PathFindingMapManager>("mapManager");
			pathFinderManager = Context.Instance.GetObject<PathFinderManager>("pathfinderManager");

			// A new Random is created on each run.
			random = new System.Random();
			map = mapManager.GetMap();
			range = GetParameterValue<int>("range");
			originTile = TryGetParameterValue<TilePosition>("originTile", null);
			originPosition = TryGetParameterValue<Vector3>("originPosition", default(Vector3));
		}
	}
}
