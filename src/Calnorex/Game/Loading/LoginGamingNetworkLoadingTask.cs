/*
 * Runs a loading step that connects to the gaming network through the injected facade. When the
 * network also supports stats, the step waits for that connection, fetches the player's stats,
 * logs them and saves them as an incident. Update is a coroutine, and the branches read Success,
 * Data and the error fields only after the pending result has been yielded. GetInfo turns the
 * stats into tab-separated text for that incident. Every skipped or failed stage ends in a log
 * entry rather than an exception, so the loading goes on.
 */
using System.Collections;
using System.Text;
using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Models.Incidents;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Incidents;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Web;
using Calnorex.Game.Facades.Gaming;
using Calnorex.Game.Utils.Web.Mocks;

namespace Calnorex.Game.Loading
{
    public class LoginGamingNetworkLoadingTask : BaseLoadingTask
	{
		#region Constructors

		public LoginGamingNetworkLoadingTask(float weight = 1) : base(weight) { }

		#endregion

		#region Implement ILoadingTask interface

		public override bool RequiresContext
		{
			get { return true; }
		}

		#endregion

		#region Internal methods

		[Inject]
		private GameGamingFacade GamingFacade { get; set; }
		[Inject]
		private IIncidentService IncidentService { get; set; }

		public override IEnumerator Update ()
		{
			// When the network is disabled nothing is started, and the task finishes after one log
			// line.
			if (GamingFacade.IsEnabled())
			{
				// Connect is started before the stats check, so it is called in both branches.
				// When stats are unsupported, the task ends without ever yielding this result.
				var connectResult = GamingFacade.Connect(false);

				if (GamingFacade.SupportsStats())
				{
					// The checks below rely on this yield having let the connect attempt complete
					// before Success and Data are read.
					yield return connectResult;

					if (connectResult.Success)
					{
						// A successful connect can still carry Data false. That case is logged as
						// login not done and skips the stats request.
						if(connectResult.Data)
						{
							var getStatsResult = GamingFacade.GetStats();
							// The stats request is awaited in the same way as the connect result
							// before its Success is checked.
							yield return getStatsResult;

							if(getStatsResult.Success)
							{
								log.InfoFormat("Gaming network stats: {0}", getStatsResult.Data);

								// The text from GetInfo is saved under the key gaming_stats, with
								// a strategy built from IncidentStrategies.Once.
								IncidentService.Save("gaming_stats", this.GetInfo(getStatsResult.Data), new IncidentStrategy(IncidentStrategies.Once));
							}
							else
							{
								log.ErrorFormat("Get gaming network stats failed with error {0}: {1}", getStatsResult.ErrorCode, getStatsResult.ErrorMessage);
							}
						}
						else
						{
							log.Info("Login to gaming network not done");
						}
					}
					else
					{
						log.ErrorFormat("Gaming network connect failed with error {0}: {1}", connectResult.ErrorCode, connectResult.ErrorMessage);
					}
				}
				else
				{
					log.InfoFormat("Do not wait login to gaming network because it does not support stats");
				}
			}
			else
			{
				log.Info("Gaming network is disabled");
			}
		}

		/// <summary>
		/// Adds one line per stat that has a value, as the label, a tab and the value. Stats
		/// without a value are left out, so stats with none set give an empty string.
		/// </summary>
		private string GetInfo(GamingStats stats)
		{
			var builder = new StringBuilder();

			if (stats.NumberOfPurchases.HasValue)
			{
				builder.AppendFormat("Number of purchases:\t{0}", stats.NumberOfPurchases).AppendLine();
			}

			if (stats.DaysSinceLastPlayed.HasValue)
			{
				builder.AppendFormat("Days since last played:\t{0}", stats.DaysSinceLastPlayed).AppendLine();
			}

			if (stats.NumberOfSessions.HasValue)
			{
				builder.AppendFormat("Number of sessions:\t{0}", stats.NumberOfSessions).AppendLine();
			}

			if (stats.AverageSessionLength.HasValue)
			{
				// From here on, values use the n2 format in the current culture. For example,
				// 1234.5 prints as 1,234.50 under an English culture, while the counts above print
				// as-is.
				builder.AppendFormat("Average session length:\t{0:n2}", stats.AverageSessionLength).AppendLine();
			}

			if (stats.SessionsPercentile.HasValue)
			{
				builder.AppendFormat("Sessions percentile:\t{0:n2}", stats.SessionsPercentile).AppendLine();
			}

			if (stats.SpendPercentile.HasValue)
			{
				builder.AppendFormat("Spend percentile:\t{0:n2}", stats.SpendPercentile).AppendLine();
			}

			if (stats.SpendProbability.HasValue)
			{
				builder.AppendFormat("Spend probability:\t{0:n2}", stats.SpendProbability).AppendLine();
			}

			if (stats.ChurnProbability.HasValue)
			{
				builder.AppendFormat("Churn probability:\t{0:n2}", stats.ChurnProbability).AppendLine();
			}

			if (stats.HighSpenderProbability.HasValue)
			{
				builder.AppendFormat("High spender probability:\t{0:n2}", stats.HighSpenderProbability).AppendLine();
			}

			if (stats.TotalSpendNext28Days.HasValue)
			{
				builder.AppendFormat("Total spend next 28 days:\t{0:n2}", stats.TotalSpendNext28Days).AppendLine();
			}

			return builder.ToString();
		}

		#endregion

	}
}
