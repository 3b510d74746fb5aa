using System.Collections.Generic;
using Calnorex.Commons.Services.Ads.Adapters;
using Calnorex.Commons.Utils.Threading;
using log4net;

namespace Calnorex.Commons.Services.Ads
{
	/// <summary>
	/// Rewarded videos, through the first of the ad networks' adapters that is enabled; none
	/// is available when none is. When no video of a tag is available and none is being
	/// fetched, one is fetched.
	/// </summary>
	public class RewardingAdsService : IRewardingAdsService
	{
		public const string DefaultTag = "default";

		private static readonly ILog log = LogManager.GetLogger (typeof(RewardingAdsService));

		private readonly Dictionary<string, AsyncResult<bool>> fetches = new Dictionary<string, AsyncResult<bool>> ();
		private IRewardingAdsAdapter adapter;
		private bool started;

		public IList<IRewardingAdsAdapter> Adapters { get; set; }

		/// <summary>
		/// Fetches a video when the service starts, so that one is there when first asked for.
		/// </summary>
		public void Init ()
		{
			Fetch (DefaultTag);
		}

		public bool IsAvailable ()
		{
			return IsAvailable (DefaultTag);
		}

		public bool IsAvailable (string tag)
		{
			if (GetAdapter () == null) {
				return false;
			}
			AsyncResult<bool> fetch;
			if (!adapter.IsAvailable (tag) && (!fetches.TryGetValue (tag, out fetch) || fetch.IsDone)) {
				Fetch (tag);
			}
			return adapter.IsAvailable (tag);
		}

		public AsyncResult<bool> Show ()
		{
			return Show (DefaultTag);
		}

		/// <summary>
		/// True once the video was watched to its end; false when there is none to show.
		/// </summary>
		public AsyncResult<bool> Show (string tag)
		{
			if (!IsAvailable (tag)) {
				return new AsyncResult<bool> (false);
			}
			return adapter.Show (tag);
		}

		public AsyncResult<bool> Fetch (string tag)
		{
			if (GetAdapter () == null) {
				return new AsyncResult<bool> (false);
			}
			return fetches[tag] = adapter.Fetch (tag);
		}

		private IRewardingAdsAdapter GetAdapter ()
		{
			if (!started) {
				started = true;
				foreach (IRewardingAdsAdapter candidate in Adapters ?? new IRewardingAdsAdapter[0]) {
					if (candidate.IsEnabled) {
						adapter = candidate;
						adapter.Init ();
						break;
					}
				}
				log.InfoFormat ("Rewarding ads through {0}", adapter != null ? adapter.GetType ().Name : "no network");
			}
			return adapter;
		}
	}
}
