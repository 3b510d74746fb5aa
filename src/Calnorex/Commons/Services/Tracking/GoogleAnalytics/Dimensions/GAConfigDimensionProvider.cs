/*
 * Supplies a tracking dimension string from AppPrefs.ActualVersion, formatted with ToString(2) on
 * each Provide call, with no null or error handling.
 */
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Providers;

namespace Calnorex.Commons.Services.Tracking.GoogleAnalytics.Dimensions
{
    public class GAConfigDimensionProvider : StringDataProvider
    {

        public GAConfigDimensionProvider()
            : base()
        {

        }

        public override string Provide()
        {
            return AppPrefs.ActualVersion.ToString(2);
        }

    }
}
