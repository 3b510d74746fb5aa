using Calnorex.Commons.Services.Switches;
using Calnorex.Commons.Utils.Threading;
using log4net;

namespace Calnorex.Commons.Services.Ads.Adapters
{
	/// <summary>
	/// Base of the adapters of the ad networks: a log, and the switches that turn them on.
	/// </summary>
	public abstract class BaseRewardingAdsAdapter : IRewardingAdsAdapter
	{
		protected readonly ILog log;

		protected BaseRewardingAdsAdapter ()
		{
			log = LogManager.GetLogger (GetType ());
		}

		protected ISwitchService SwitchService { get; set; }

		public abstract bool IsEnabled { get; }

		public abstract bool IsAvailable (string tag);

		public abstract void Init ();

		public abstract AsyncResult<bool> Show (string tag);

		public abstract AsyncResult<bool> Fetch (string tag);
	}
}
