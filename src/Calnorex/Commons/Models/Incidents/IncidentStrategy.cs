using System;

namespace Calnorex.Commons.Models.Incidents
{
    ///<summary>
    /// Delegate to determine whether an incident should be displayed or not.
    ///</summary>
    public delegate bool IncidentStrategy(DateTime? lastTime);
}
