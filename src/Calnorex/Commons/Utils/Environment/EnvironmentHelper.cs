using System;
using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Utils.Environment
{
    public static class EnvironmentHelper
    {
        /// <summary>
        /// True when the current profile has one of the given names (case ignored); false while no
        /// profile is loaded.
        /// </summary>
        public static bool CheckProfiles(params string[] names)
        {
            Profile current = ProfileSettings.CurrentProfile;
            return current != null && Array.Exists(names, name => string.Equals(name, current.Name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
