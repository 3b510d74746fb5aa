/*
 * Prices one step between tiles: 10 when the x plus y distance is at most 1, and 14 otherwise, so
 * a diagonal step costs about 1.4 times an orthogonal one.
 */
using System;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Cost;

namespace Calnorex.Commons.PathFinding.Cost.Implentation
{
	public class DefaultAStarCostCalculator : IAStarCostCalculator
	{
		
		public DefaultAStarCostCalculator ()
		{

		}
		
		#region IAStarCostCalculator implementation
		
		public int GetCost (TilePosition pos1, TilePosition pos2)
        {
			int cost = Math.Abs(pos1.x - pos2.x) + Math.Abs(pos1.y - pos2.y);
            return cost > 1 ? 14 : 10;
        }
		
		#endregion
	}
}
