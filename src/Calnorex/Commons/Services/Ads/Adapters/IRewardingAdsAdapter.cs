/*
 * Rewarded-ads adapter with an enabled flag, Init, per-tag availability, and asynchronous Fetch
 * and Show by tag.
 */
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Ads.Adapters
{
    public interface IRewardingAdsAdapter
    {
        bool IsEnabled { get; }
        bool IsAvailable(string tag);
        void Init();
        AsyncResult<bool> Show(string tag);
        AsyncResult<bool> Fetch (string tag);
    }
}
