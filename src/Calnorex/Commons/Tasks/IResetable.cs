/*
 * Single-member contract for objects that expose Reset.
 */
namespace Calnorex.Commons.Tasks
{
	public interface IResetable
	{
		void Reset();
	}
}
