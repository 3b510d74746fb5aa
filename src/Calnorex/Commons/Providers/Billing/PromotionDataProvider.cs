/*
 * Supplies the name of the current promotion as a string. It falls back to a default name when the
 * billing service returns none or the promotion has ended.
 */
using Calnorex.Commons.Providers;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Services.Billing;
using System;

namespace Calnorex.Commons.Providers.Billing {

	public class PromotionDataProvider : StringDataProvider {

		protected IBillingService BillingService { get; set; }

		protected string DefaultPromotionName { get; set; }

		/// <summary>
		/// With no argument, the fallback name is the empty string.
		/// </summary>
		public PromotionDataProvider() {
			DefaultPromotionName = string.Empty;
		}

		public PromotionDataProvider(string defaultPromotionName) {
			DefaultPromotionName = defaultPromotionName;
		}
		
		/// <summary>
		/// BillingService must be set before this is called, or the GetPromotion call throws. A
		/// promotion whose EndTime equals DateTime.Now already counts as ended.
		/// </summary>
		public override string Provide() {

			Promotion promo = BillingService.GetPromotion();

			if( promo == null ) {
				return DefaultPromotionName;
			}

			if( promo.EndTime <= DateTime.Now ) {
				return DefaultPromotionName;
			}

			return promo.Name;
		}

	}

}
