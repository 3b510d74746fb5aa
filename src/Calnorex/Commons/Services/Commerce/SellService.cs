/*
 * Sells an object for a quantity: its sellable capability supplies an optional cost and a required
 * reward, each passed to the trade service with a shared operation context holding the object, and
 * subscribers to the sell event are notified once both steps finish.
 */
using System;
using Calnorex.Commons.Events.Commerce;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Capabilities.Commerce;

namespace Calnorex.Commons.Services.Commerce
{
	public class SellService : ISellService
	{
		public event EventHandler<SellEventArgs> sellDone;

		protected ITradeService TradeService { get; set; }

		public SellService ()
		{
		}

		public void Sell(ICapable obj)
		{
			// The shorter overloads default to one unit and a fresh context.
			Sell (obj, 1, new BasicOperationContext());
		}

		public void Sell(ICapable obj, int quantity)
		{
			Sell (obj, quantity, new BasicOperationContext());
		}

		public void Sell (ICapable obj, int quantity, IOperationContext context)
		{
			var sellable = obj.GetCapability<ISellable>();
			context.Put (obj);
			
			if (sellable.Cost != null) {
				TradeService.ProcessCost (sellable.Cost, context, quantity);
			}		
			if (sellable.Reward != null) {
				TradeService.ProcessReward (sellable.Reward, context, quantity);
			} else {
				// Any cost has already been processed when this throws, and no event is raised.
				throw new Exception ("Sellable "+obj+" do not have reward");
			}
			
			if(sellDone != null){
				sellDone(this, new SellEventArgs(obj, quantity));
			}
		}
	}
}
