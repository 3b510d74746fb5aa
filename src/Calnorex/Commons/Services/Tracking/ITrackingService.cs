/*
 * Tracks one event as a source name plus a dictionary of named values.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.Services.Tracking
{
	public interface ITrackingService
	{
		void Track (string source, IDictionary<string, object> values);
	}
}
