/*
 * Holds a computed path as grid tile positions, as Vector3 points, or both; each one-list
 * constructor leaves the other list null.
 */
using Calnorex.Commons.Models.Grids;
using UnityEngine;
using System.Collections.Generic;

namespace Calnorex.Commons.PathFinding
{

	class PathContainer {

		public PathContainer(List<TilePosition> path) {
			Path = path;
		}

		public PathContainer(List<Vector3> path) {
			SmoothPath = path;
		}

		public PathContainer(List<TilePosition> path, List<Vector3> pathV3) {
			Path = path;
			SmoothPath = pathV3;
		}

		internal List<TilePosition> Path {
			get; set;
		}
		internal List<Vector3> SmoothPath {
			get; set;
		}
	}
}
