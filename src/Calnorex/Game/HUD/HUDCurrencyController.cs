using System.Collections.Generic;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Stats;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Stats;
using UnityEngine;

namespace Calnorex.Game.HUD
{
	/// <summary>
	/// The counters of the player's currencies: a child named by each stat it counts, whose
	/// label shows the amount, kept up to date as the stats change. Under a popup that shows
	/// them in its texts (an IHUDCurrencyDisplayer), the amounts also go to its replacements.
	/// </summary>
	public class HUDCurrencyController : Actor
	{
		public List<string> Currencies = new List<string> { "coins", "credits" };

		protected GameUserStatsFacade UserStatsFacade { get; set; }

		protected BasicEventManager EventManager { get; set; }

		protected override void Init ()
		{
			base.Init ();
			EventManager.AddHandler<StatsUpdateEventArgs> (HandleStatsUpdate);
			Refresh ();
		}

		protected override void Removing ()
		{
			if (EventManager != null) {
				EventManager.RemoveHandler<StatsUpdateEventArgs> (HandleStatsUpdate);
			}
			base.Removing ();
		}

		public bool HasHudCurrency (string name)
		{
			return Currencies.Contains (name);
		}

		/// <summary>
		/// Where the counter of the currency is.
		/// </summary>
		public Vector3 GetStatUnitPosition (string name)
		{
			return UnityUtils.GetGameObjectByName (gameObject, name).transform.position;
		}

		public void Refresh ()
		{
			IHUDCurrencyDisplayer displayer = GetComponentInParent<IHUDCurrencyDisplayer> ();
			foreach (string name in Currencies) {
				int value = UserStatsFacade.GetValue (StatUnit.GetByName (name));
				UILabel label = UnityUtils.GetComponentByName<UILabel> (gameObject, name);
				if (label != null) {
					label.text = value.ToString ();
				}
				if (displayer != null) {
					displayer.ReplaceObjs[name] = value;
				}
			}
			if (displayer != null && displayer.TextFiller != null) {
				displayer.TextFiller.Refresh (displayer.ReplaceObjs);
			}
		}

		private void HandleStatsUpdate (object sender, StatsUpdateEventArgs evt)
		{
			Refresh ();
		}
	}
}
