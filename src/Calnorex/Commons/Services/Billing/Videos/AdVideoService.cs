/*
 * Keeps an ordered list of ad-video providers, chosen from the Providers registry by the names in
 * the AdVideoInfo list, and asks them in turn for a product. InitProviders must run before
 * GetAvailableProduct, and each call replaces the active list. The search runs as a coroutine and
 * stops at the first provider that succeeds. If none succeeds, it reports an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using log4net;

using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Billing.Videos;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Commons.Services.Billing.Videos {
	public class AdVideoService : IAdVideoService {
		
		protected readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Order follows the adVideos list, which sets which provider is tried first.
		/// </summary>
		protected IList<IAdVideoProvider> activeProviders = new List<IAdVideoProvider>();

		public AdVideoService() {

		}

		protected ICoroutineRunner CoroutineRunner { get; set; }

		protected Dictionary<string, IAdVideoProvider> Providers { get; set; }

		public int ActiveProvidersCount {
			get { return activeProviders.Count; }
		}

		public void InitProviders(IList<AdVideoInfo> adVideos) {
			log.InfoFormat("Init ad-video providers: {0}", adVideos.ToString<AdVideoInfo>());
			// Cleared even when adVideos is null, which leaves no active providers.
			activeProviders.Clear();
			if (adVideos != null) {
				foreach (AdVideoInfo adVideoInfo in adVideos) {
					IAdVideoProvider provider;
					// Unknown provider names are skipped with a warning. A name listed twice adds
					// and initialises the same provider twice.
					if (Providers.TryGetValue(adVideoInfo.Provider, out provider)) {
						provider.InitProvider(adVideoInfo);
						activeProviders.Add(provider);
					}
					else {
						log.WarnFormat("No ad-video provider found for {0}", adVideoInfo.Provider);
					}
				}
			}
		}

		public AsyncResult<IBillingProduct> GetAvailableProduct() {
			AsyncResult<IBillingProduct> result = new AsyncResult<IBillingProduct>();
			CoroutineRunner.Execute(WaitAndGetProduct(result));
			return result;
		}

		protected IEnumerator WaitAndGetProduct(AsyncResult<IBillingProduct> result) {
			// Providers are awaited one at a time, and a failing provider moves the search on to
			// the next.
			foreach (IAdVideoProvider provider in activeProviders) {
				AsyncResult<IBillingProduct> providerResult = provider.GetAvailableProduct();
				while (!providerResult.IsDone) {
					yield return null;
				}

				if (providerResult.Success) {
					log.InfoFormat("Ad-video found with provider {0}", provider.GetType().Name);
					result.FillData(providerResult.Data);
					yield break;
				}
			}
			// Reached when every provider failed or none is active.
			result.SetError("No ad-video available");
		}
	}
}
