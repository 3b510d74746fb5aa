/*
 * Multipanel ranking popup. Setup loads the ranking data for the previous tournament, or the
 * current one when there is no previous tournament. On success it creates the MultiPanel, sets it
 * up, initializes all panels, refreshes the localization and selects firstPanel. On a load error
 * it sets SetupError, and the popup closes itself from AfterShow and Shown.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Facades.Gaming;
using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Facades.Ads;
using Calnorex.Commons.Utils;
using Calnorex.Game.Facades.Rankings;
using Calnorex.Game.Models;
using Calnorex.Game.Models.Rankings;
using Calnorex.Game.Models.Tournaments;
using Calnorex.Game.HUD;
using Calnorex.Game.Multiplayer;
using Calnorex.Game.Models.Popups;

using System.Collections.Generic;
using System.Collections;

public class RankingPopup : MultipanelPopup
{
	private RankingManager rankingManager;
	private RankingFacade rankingFacade;

	/// <summary>
	/// Index of the tab selected once setup finishes.
	/// </summary>
	public int firstPanel;
	private bool SetupError;
	
	public RankingPopup()
	{
		this.CloseButtonEnabled = false;
		this.BlockScreen = true;
		this.CloseOnBackgroundClick = false;
	}

	public override IEnumerator Setup()
	{
		this.rankingManager = Context.Instance.GetObject<RankingManager>("rankingManager");
		this.rankingFacade = Context.Instance.GetObject<RankingFacade>("rankingFacade");
		
		var tournamentsInfo = this.rankingFacade.GetTournamentsInfo();
		int? previousTournamentId = tournamentsInfo.PreviousTournamentId;
		
		// Falls back to the current tournament, so the cast below always has a value.
		if (previousTournamentId == null)
			previousTournamentId = tournamentsInfo.TournamentId;
		
		// Waits for the loading coroutine to finish before HasError is checked.
		yield return StartCoroutine(this.rankingManager.LoadRankingData((int)previousTournamentId, 1));
		
		if (this.rankingManager.HasError)
		{
			Debug.Log("Ranking error");
			this.SetupError = true;
		}
		else
		{
			this.MultiPanel = gameObject.AddComponent<MultiPanel>();
			// The panel container receives this popup's Container and LoadingGO before its own
			// Setup runs.
			this.MultiPanel.Container = this.Container;
			this.MultiPanel.LoadingGO = this.LoadingGO;
			yield return StartCoroutine(this.MultiPanel.Setup());
			
			yield return StartCoroutine(this.InitAllPanels());
			RefreshLocalization();
		}
		
		// On the error path MultiPanel is never created here, so a tab is only selected when a
		// MultiPanel is present.
		if (this.MultiPanel != null)
			this.MultiPanel.SelectTab(this.firstPanel);
    }

	protected override void AfterShow()
	{
		base.AfterShow();
		
		// Close is attempted from both show hooks whenever setup failed.
		if (this.SetupError)
			this.Close();
	}

	protected override void Shown()
	{
		base.Shown();
		
		if (this.SetupError)
			this.Close();
	}
}
