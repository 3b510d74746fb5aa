/*
 * Has Start, and Execute returns an IEnumerator for one ActionDefinition and its values, so the
 * work can be stepped as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Actions.Definitions;

namespace Calnorex.Commons.Services.Tracking
{
	public interface ITrackingAdapter
	{
		void Start ();

		IEnumerator Execute (ActionDefinition action, IDictionary<string, object> values);
	}
}
