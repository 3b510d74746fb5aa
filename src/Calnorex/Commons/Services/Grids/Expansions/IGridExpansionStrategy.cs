/*
 * Contract for applying an ExpansionDefinition to an IGrid, with no return value.
 */
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Definitions;

namespace Calnorex.Commons.Services.Grids.Expansions
{
	public interface IGridExpansionStrategy
	{
		void Expand (IGrid grid, ExpansionDefinition expansion);
	}
}
