/*
 * Panel listing the reward tiers of the current tournament. Init resolves the services, grid and
 * scroll view, and reads the tournament info once. Setup writes the tournament id into the texts.
 * OnActive starts a coroutine that adds one row per tier, one per frame, and OnDisable destroys
 * those rows. Each row needs the following tier's key to compute its position range, so rows trail
 * one entry behind and the last tier never gets a row.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Rankings;
using Calnorex.Game.Multiplayer;
using Calnorex.Game.Models.Tournaments;

using System.Collections.Generic;
using System.Collections;

public class RankingRewardPanel : PopupPanel
{
	public UnityEngine.GameObject RewardsItem;
	const int MAX_ITEMS = 50;

	private RankingFacade rankingFacade;
	private RankingManager rankingManager;

	private UIGrid grid;
    protected UIScrollView scrollView;
	private List<UnityEngine.GameObject> rewardItemsList;
	private TournamentsInfo tournamentsInfo;

	public override bool RequiresContext
	{
		get{return false;}
	}

	public override void OnActive()
	{
		scrollView.currentMomentum = new UnityEngine.Vector3(0, -4, 0);
		// Uses the tournament info captured in Init; rows are rebuilt on every activation.
		this.StartCoroutine(this.SetupGrid(this.tournamentsInfo.TournamentId));
	}

	public override void OnDisable()
	{
		base.OnDisable();
		
		foreach(var item in this.rewardItemsList) 
			UnityEngine.Object.Destroy(item);
		
		this.rewardItemsList = new List<UnityEngine.GameObject>();
	}
	
	protected override void Init()
	{
		base.Init();
		
		this.rankingManager = Context.Instance.GetObject<RankingManager>("rankingManager");
		this.rankingFacade = Context.Instance.GetObject<RankingFacade>("rankingFacade");

		this.rewardItemsList = new List<UnityEngine.GameObject>();
		this.tournamentsInfo = this.rankingFacade.GetTournamentsInfo();
		
		this.grid = UnityUtils.GetComponentByName<UIGrid>(this.gameObject, "Container/holder/grid");
		this.scrollView = UnityUtils.GetComponentByName<UIScrollView>(this.gameObject, "Container/holder");
	}
	
	public override IEnumerator Setup()
	{
		var replaceObj = new Dictionary<string, object>();
		
		// The id comes from the info read in Init, not fetched again.
		replaceObj["tournamentId"] = this.tournamentsInfo.TournamentId;
		
		GetComponent<LocaleFiller>().Refresh(replaceObj);

		yield return null;
	}
	
	#region private methods
	
	IEnumerator SetupGrid(int tournamentId)
    {
		int itemsCount = 0;
		// 0 marks that no tier has been seen yet, so the first entry emits nothing.
		int lastPositionLimit = 0;
		KeyValuePair<int, IEnumerable<ItemInfo>> previousRankingReward = new KeyValuePair<int, IEnumerable<ItemInfo>>();

        foreach (var rankingReward in this.rankingManager.GetTournamentRewards(tournamentId))
        {	
			// Compared with ">" before adding, so at most 51 rows are created.
			if (itemsCount > MAX_ITEMS)
				break;

			// A row is emitted for the previous tier only when that tier has at least one
			// item. Even when it is skipped, the current entry still becomes the previous one.
			if (lastPositionLimit != 0 && previousRankingReward.Value.GetEnumerator().MoveNext())
			{
				var item = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.RewardsItem as UnityEngine.Object);
				var view = item.GetComponent<RankingRewardSlotView>();
				// Tiers keyed 1, 4 and 10 give a row for tier 1 with limit 4, covering positions 1
				// to 3, and a row for tier 4 with limit 10, covering 4 to 9. Tier 10 gets no row.
				view.SetupData(previousRankingReward, rankingReward.Key);

				UnityUtils.AttachToParent(item.transform, this.grid.transform);

				this.rewardItemsList.Add(item);
				itemsCount++;
				
				this.grid.repositionNow = true;
				
				yield return null;
			}

			lastPositionLimit = rankingReward.Key;
			previousRankingReward = rankingReward;
        }
		
		// Reset after the loop, including when the cap stopped it early.
		this.scrollView.ResetPosition();
	}
	#endregion
}
