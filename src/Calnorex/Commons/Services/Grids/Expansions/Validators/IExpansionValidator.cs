/*
 * Checks an ExpansionDefinition against an IGrid; Validate returns no result, so a rejection
 * cannot come back as a value.
 */
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Definitions;

namespace Calnorex.Commons.Services.Grids.Expansions.Validators
{
	public interface IExpansionValidator
	{
		void Validate (IGrid grid, ExpansionDefinition expansion);
	}
}
