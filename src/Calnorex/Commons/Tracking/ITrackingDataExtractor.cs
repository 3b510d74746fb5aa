/*
 * Produces TrackingData for an install and for a session.
 */
namespace Calnorex.Commons.Tracking
{
	public interface ITrackingDataExtractor
	{
		TrackingData GetInstallData ();

		TrackingData GetSessionData ();
	}
}
