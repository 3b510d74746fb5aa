/*
 * Abstract base for rewarded-ad facades: subclasses record an ad offer for an item and run the ad
 * action asynchronously.
 */
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Facades.Ads
{
    public abstract class RewardingAdsFacade : BaseFacade
    {
        public abstract void OfferRewardingAds(int itemId);
        public abstract AsyncResult<InteractResult> DoRewardingAdsAction(int itemId);
    }
}
