/*
 * Tutorials driven by events: GetAvailableTutorials lists TutorialDefinitions for an event,
 * CheckPendingTutorials takes the same event type, and IgnoreEvents is a settable flag.
 */
using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Tutorials.Definitions;

namespace Calnorex.Commons.Services.Tutorials
{
	public interface ITutorialService
	{
		bool IgnoreEvents { get; set; }
	
		List<TutorialDefinition> GetAvailableTutorials (BasicEventArgs eventArgs);

		void CheckPendingTutorials (BasicEventArgs eventArgs);
	}
}
