/*
 * Builds install and session query strings; separate from the ITrackingAdapter in the services
 * namespace.
 */
namespace Calnorex.Commons.Tracking.Adapters
{
	public interface ITrackingAdapter
	{
		string GetInstallQueryString ();

		string GetSessionQueryString ();
	}
}
