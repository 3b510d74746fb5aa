using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Commons.Services.Ads
{
    /// <summary>
    /// Rewarded video ads grouped by tag.
    /// </summary>
    public interface IRewardingAdsService
    {
        /// <summary>
        /// Determines if there is a video available to show.
        /// </summary>
        bool IsAvailable(string tag);

        /// <summary>
        /// Result is true when the video was watched and the reward earned.
        /// </summary>
        AsyncResult <bool> Show (string tag);
        /// <summary>
        /// Loads a video for the tag so later IsAvailable calls can succeed.
        /// </summary>
        AsyncResult<bool> Fetch(string tag);
    }
}
