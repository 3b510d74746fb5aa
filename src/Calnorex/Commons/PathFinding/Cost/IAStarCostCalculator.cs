/*
 * Integer cost of moving between two tile positions in A*.
 */
using Calnorex.Commons.Models.Grids;

namespace Calnorex.Commons.PathFinding.Cost
{
    public interface IAStarCostCalculator
    {
        int GetCost(TilePosition pos1, TilePosition pos2);
    }
}
