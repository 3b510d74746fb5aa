using System;

namespace Calnorex.Commons.Models.Incidents
{
    ///<summary>
    /// The strategies that decide whether an incident is saved, given the last time its code was.
    ///</summary>
    public static class IncidentStrategies
    {
        /// <summary>
        /// Only the first incident of a code is saved.
        /// </summary>
        public static bool Once(DateTime? lastTime)
        {
            return lastTime == null;
        }

        /// <summary>
        /// Every incident is saved.
        /// </summary>
        public static bool Always(DateTime? lastTime)
        {
            return true;
        }
    }
}
