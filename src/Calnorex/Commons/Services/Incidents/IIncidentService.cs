/*
 * Saves an incident under a code; the overloads add an IncidentStrategy, and the last takes the
 * info as a Func<string> instead of a ready string.
 */
using System;
using Calnorex.Commons.Models.Incidents;

namespace Calnorex.Commons.Services.Incidents
{
	public interface IIncidentService
	{
		void Save (string code, string info);

		void Save (string code, string info, IncidentStrategy strategy);

		void Save (string code, Func<string> getInfo, IncidentStrategy strategy);
	}
}
