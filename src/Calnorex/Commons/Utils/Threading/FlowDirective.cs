/*
 * Choice between retrying and aborting an operation.
 */
namespace Calnorex.Commons.Utils.Threading
{
	public enum FlowDirective
	{
		Retry,
		Abort
	}
}
