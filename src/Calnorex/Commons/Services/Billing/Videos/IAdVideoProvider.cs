/*
 * Ad video provider set up from video info, offering an available billing product asynchronously.
 */
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Billing.Videos;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Billing.Videos
{
    public interface IAdVideoProvider
    {
        void InitProvider(AdVideoInfo info);

        AsyncResult<IBillingProduct> GetAvailableProduct ();
    }
}
