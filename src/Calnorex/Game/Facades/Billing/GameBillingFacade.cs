using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Billing;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Billing.Products;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Threading;

namespace Calnorex.Game.Facades.Billing
{
	/// <summary>
	/// The game's products: gems, and items bought in the store (the gem fountain).
	/// </summary>
	public class GameBillingFacade : BillingFacade
	{
		protected PopupManager PopupManager { get; set; }

		/// <summary>
		/// The packs of gems on sale, promotions aside.
		/// </summary>
		public AsyncResult<IList<IBillingProduct>> GetGemsProducts ()
		{
			return GetProducts (product => !product.IsPromo && product.Type == StatUnit.Credits.Name);
		}

		/// <summary>
		/// Offers the item of that code from the store, showing what it gives; buying it goes
		/// through the store.
		/// </summary>
		public void OpenProduct (int code, ItemInfo rewardInfo)
		{
			var popup = PopupManager.Create<BuyFountainPopup> ("BuyFountainPopup", null);
			popup.SetData (rewardInfo, false);
			popup.OnApply = () => {
				if (popup.Product != null) {
					BuyProduct (popup.Product);
				}
			};
			PopupManager.Show (popup);
			CoroutineRunner.Execute (SetProduct (code, popup));
		}

		private IEnumerator SetProduct (int code, BuyFountainPopup popup)
		{
			AsyncResult<IList<IBillingProduct>> products = GetProducts (product => {
				ItemInteractTradeValue interaction = product.Reward as ItemInteractTradeValue;
				return interaction != null && System.Array.IndexOf (interaction.Codes, code) >= 0;
			});
			while (!products.IsDone) {
				yield return null;
			}
			if (products.Success && products.Data.Count > 0) {
				IBillingProduct best = products.Data[0];
				foreach (IBillingProduct product in products.Data) {
					if (product.IsPromo) {
						best = product;
					}
				}
				popup.SetProduct (best, GetPromotion ());
			}
		}
	}
}
