/*
 * Base class for the meta tests, built on CoreTest. It gives them two tools. LoadSettings rebuilds
 * the global settings model from a list of parsers and runs each parser to the end. Rewards is a
 * trade service with no costs that records every reward it processes, for contexts that register
 * it under the id 'tradeService'.
 */
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp.Tests.Core;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Services.Trades;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Settings.Locks;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Timers;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The meta's settings read from the shipped files as the settings loading task reads them,
	/// and a trade service that records what the player was given.
	/// </summary>
	public abstract class MetaTest : CoreTest
	{
		/// <summary>
		/// Trade service with no costs. Cost status and typed value queries return empty lists, and
		/// every cost or reward value comes back as a one-item sequence holding the same value.
		/// Only ProcessReward keeps any state.
		/// </summary>
		public class Rewards : ITradeService
		{
			/// <summary>
			/// Rewards in the order ProcessReward received them. The same value processed twice is
			/// listed twice.
			/// </summary>
			public readonly List<ITradeValue> Given = new List<ITradeValue>();

			public IEnumerable<CostStatus> GetCostsStatus(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				return new List<CostStatus>();
			}

			public IEnumerable<ITradeValue> GetCostValues(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				return new[] { value };
			}

			public IEnumerable<ITradeValue> ProcessCost(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				return new[] { value };
			}

			public IEnumerable<ITradeValue> GetRewardValues(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				return new[] { value };
			}

			public IEnumerable<ITradeValue> ProcessReward(ITradeValue value, IOperationContext context, int quantity = 1)
			{
				Given.Add(value);
				return new[] { value };
			}

			public IEnumerable<T> GetTradeValues<T>(ITradeValue value, string category = null) where T : ITradeValue
			{
				return new List<T>();
			}

			public IEnumerable<T> GetTradeValues<T>(IEnumerable<ITradeValue> values, string category = null) where T : ITradeValue
			{
				return new List<T>();
			}
		}

		/// <summary>
		/// Runs the parsers on the global settings, as the settings loading task does.
		/// </summary>
		protected static void LoadSettings(params ISettingsParser[] parsers)
		{
			// Each call starts from a fresh settings model, so settings parsed for an earlier test
			// do not carry over. The lock, link and time machine settings are added before any
			// parser runs.
			SettingsModel.Instance = new SettingsModel();
			SettingsModel.Instance.AddSettings(new LockSettings());
			SettingsModel.Instance.AddSettings(new LinkSettings());
			SettingsModel.Instance.AddSettings(new TimeMachineSettings());
			// The parser context exists only while the parsers run. The finally block clears it
			// even if a parser throws.
			ParserContextHolder.Context = new ParserContext();
			try
			{
				foreach (ISettingsParser parser in parsers)
				{
					// A parser works as an enumerator of steps. Draining it with MoveNext runs the
					// whole parse at once, without waiting for frames. Parsers run in the order
					// given.
					IEnumerator steps = parser.Execute();
					while (steps.MoveNext())
					{
					}
				}
			}
			finally
			{
				ParserContextHolder.Context = null;
			}
		}
	}
}
