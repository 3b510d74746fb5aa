using System.Linq;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Facades.Results;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Commerce;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Game.Facades.Commands;

namespace Calnorex.Game.Facades.Commerce
{
	/// <summary>
	/// What buying an item takes.
	/// </summary>
	public class BuyFacade : BaseFacade
	{
		protected IBuyService BuyService { get; set; }

		protected GameCommandFacade CommandFacade { get; set; }

		public ItemDefinition GetItemDefinition (int code)
		{
			return SettingsModel.Instance.GetSettings<ItemSettings> ().GetItemDefinition (code);
		}

		/// <summary>
		/// The stat the buy method costs (its first); null when it costs no stat.
		/// </summary>
		public UserStatTradeValue GetItemStatCost (int code, string buyMethod)
		{
			return BuyService.GetCosts<UserStatTradeValue> (GetItemDefinition (code), buyMethod).FirstOrDefault ();
		}

		public ICanDoItResult CanBuyItem (int code, int quantity, string buyMethod)
		{
			return CommandFacade.CanBuyItem (code, quantity, buyMethod);
		}
	}
}
