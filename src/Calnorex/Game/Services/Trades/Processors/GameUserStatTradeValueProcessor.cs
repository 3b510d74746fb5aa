using System;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Trades.Processors;

namespace Calnorex.Game.Services.Trades.Processors
{
	/// <summary>
	/// The hero's experience is multiplied by the operation's "heroXpFactor" (the bonus of the
	/// army that fought), when it has one.
	/// </summary>
	public class GameUserStatTradeValueProcessor : UserStatTradeValueProcessor
	{
		public const string HeroXpFactorKey = "heroXpFactor";

		protected override int GetDelta (UserStatTradeValue value, IOperationContext context)
		{
			object factor = context.Get (HeroXpFactorKey);
			if (value.Unit != StatUnit.HeroXp || factor == null) {
				return value.Delta;
			}
			return (int)Math.Round (value.Delta * Convert.ToDouble (factor));
		}
	}
}
