/*
 * Asks the billing service for its products and finishes in the same step, without waiting for any
 * result from that call.
 */
using System.Collections;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Services.Billing;

namespace Calnorex.Game.Loading
{
	public class InitBillingLoadingTask: BaseLoadingTask
	{
		#region Constructors
		public InitBillingLoadingTask(float weight = 1.0f) : base(weight)
		{
		}
		#endregion

		#region Protected properties overrides BaseLoadingTask
		public override bool RequiresContext
		{
			get { return true; }
		}
		#endregion

		#region Private properties
		[Inject]
		private IBillingService BillingService { get; set; }
		#endregion

		public override IEnumerator Update()
		{
			BillingService.GetProducts();
			// Ends the enumerator on its first MoveNext, right after GetProducts is called.
			yield break;
		}
	}
}
