/*
 * Sets up providers from a list of ad video infos, reports how many are active, and asynchronously
 * offers an available billing product.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Billing.Videos;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Billing.Videos
{
    public interface IAdVideoService
    {
        int ActiveProvidersCount { get; }

        void InitProviders(IList<AdVideoInfo> adVideos);
        AsyncResult<IBillingProduct> GetAvailableProduct();
    }
}
