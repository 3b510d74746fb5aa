/*
 * Describes ad video pricing from one provider: a currency, a price in cents held as a double, an
 * absolute flag and a list of zones. All of these are fixed at construction.
 */
using Calnorex.Commons.Utils.Collections;
using System.Collections.Generic;

namespace Calnorex.Commons.Models.Billing.Videos {
	public class AdVideoInfo {

		public string Provider { get; private set; }

		public string Currency { get; private set; }

		public double PriceInCents { get; private set; }

		public bool IsAbsolute { get; private set; }

		public IList<string> Zones { get; private set; }

		public AdVideoInfo(string provider, string currency, double priceInCents, bool isAbsolute, IList<string> zones) {
			this.Provider = provider;
			this.Currency = currency;
			this.PriceInCents = priceInCents;
			this.IsAbsolute = isAbsolute;
			this.Zones = zones;
		}

		/// <summary>
		/// The Zones list is rendered through CollectionsExtension.ToString rather than the list's
		/// own ToString.
		/// </summary>
		public override string ToString() {
			return string.Format("[AdVideoInfo: Provider={0}, Currency={1}, PriceInCents={2}, IsAbsolute={3}, Zones={4}]", Provider, Currency, PriceInCents, IsAbsolute, CollectionsExtension.ToString<string>(Zones));
		}

	}

}
