/*
 * Estimates the remaining cost as 10 times the larger of the absolute x and y differences. For
 * example, from (0,0) to (3,7) it returns 10 * 7 = 70, and the same tile gives 0.
 */
using System;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Heuristic;
using Calnorex.Commons.PathFinding.Util;

namespace Calnorex.Commons.PathFinding.Heuristic.Implementation
{
	public class ManhattanAStarHeuristic : IAStarHeuristic
	{
		public ManhattanAStarHeuristic ()
		{
		}

		#region IAStarHeuristic implementation
		public int GetEstimatedCost (TilePosition orig, TilePosition dest)
		{
			int dx = orig.x - dest.x;
			int dy = orig.y - dest.y;
			
			return 10 *Math.Max((dx >= 0) ? dx : -dx,(dy >= 0) ? dy : -dy);
		}
		#endregion

		
	}
}
