/*
 * Items sharing a ConsolidationKey can be merged into one T through Consolidate.
 */
namespace Calnorex.Commons.Utils.Collections
{
	public interface IConsolidable<T>
	{
		string ConsolidationKey { get; }

		T Consolidate (T other);
	}
}
