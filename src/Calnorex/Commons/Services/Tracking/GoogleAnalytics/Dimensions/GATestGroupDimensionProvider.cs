/*
 * Reports the A/B test group assigned to the user for the experiment whose name is given at
 * construction. Each Provide call looks the name up in UserPrefs.ABGroups. It returns null, with a
 * debug log, when that dictionary is null or has no entry for the name.
 */
using System.Reflection;
using log4net;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Providers;

namespace Calnorex.Commons.Services.Tracking.GoogleAnalytics.Dimensions
{
    public class GATestGroupDimensionProvider : StringDataProvider
    {
        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Key looked up in UserPrefs.ABGroups; it is fixed at construction.
        /// </summary>
        protected string Name { get; set; }

        public GATestGroupDimensionProvider(string name) : base()
        {
            this.Name = name;
        }

        public override string Provide()
        {
            if (UserPrefs.ABGroups == null) {
                log.Debug("Skip dimension because user was not found");
                return null;
            }
            string value = null;
            // A missing key yields null rather than an empty string, so the dimension is skipped.
            if (!UserPrefs.ABGroups.TryGetValue(this.Name, out value)) {
                log.DebugFormat("Skip dimension because user does not have group {0}", this.Name);
                return null;
            }
            return value;
        }
    }
}
