/*
 * Fills the previous tournament's hall of fame inside a popup, with the player's own position and
 * score and up to 20 top players with their rewards. Setup reads the tournament info, falls back
 * to the current tournament when there is no previous one, and fills the header text. Setup must
 * run before OnActive, which builds the grid from the ids it stored. SetupGrid adds one slot per
 * frame. OnDisable destroys the slots, so each activation builds the list afresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Values;
using Calnorex.Game.Facades.Rankings;
using Calnorex.Game.Models.Rankings;
using Calnorex.Game.Models.Tournaments;
using Calnorex.Game.Multiplayer;
using Calnorex.Commons.Utils.Unity;

public class RankingHallPanel : PopupPanel
{
    private RankingFacade rankingFacade;
    private RankingManager rankingManager;
    private const int MAX_SLOTS = 20;
    public GameObject RankingHallItem;
    private UIGrid grid;
    protected UIScrollView scrollView;

    private List<RankingHallSlotView> hallItemsView;

    /// <summary>
    /// This stays null until Setup runs. SetupGrid builds nothing while either id is null.
    /// </summary>
    private int? previousTournamentId;

    private int? previousRankingId;

    private bool gridCreated;

    public RankingHallPanel()
    {
    }

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    protected override void Init()
    {
        base.Init();
        this.rankingManager = Context.Instance.GetObject<RankingManager>("rankingManager");
        this.rankingFacade = Context.Instance.GetObject<RankingFacade>("rankingFacade");
        this.grid = this.gameObject.GetComponentByName<UIGrid>("Container/holder/grid");
        this.scrollView = this.gameObject.GetComponentByName<UIScrollView>("Container/holder");
        this.hallItemsView = new List<RankingHallSlotView>();
    }

    public override void OnActive()
    {
        base.OnActive();
        scrollView.currentMomentum = new Vector3(0f, -4f);
        // The grid is rebuilt on every activation from the ids Setup stored.
        this.StartCoroutine(this.SetupGrid(previousTournamentId, previousRankingId));
    }

    public override void OnDisable()
    {
        base.OnDisable();
        foreach (var item in this.hallItemsView)
        {
            GameObject.Destroy(item.gameObject);
        }

        // A new empty list replaces the destroyed views, so the next activation starts without
        // duplicates.
        this.hallItemsView = new List<RankingHallSlotView>();
    }

    public override IEnumerator Setup()
    {
        var tournamentInfo = this.rankingFacade.GetTournamentsInfo();
        this.previousTournamentId = tournamentInfo.PreviousTournamentId;
        this.previousRankingId = tournamentInfo.PreviousRankingId;
        
        // Without a previous tournament, the current tournament and ranking ids are used instead.
        if (!previousTournamentId.HasValue)
        {
            this.previousTournamentId = tournamentInfo.TournamentId;
            this.previousRankingId = tournamentInfo.RankingId;
        }

        
        var replaceObj = new Dictionary<string, object>();
        // The ranking key is the tournament ID and a fixed season 1 joined by an underscore, as
        // RankingManager keys it. Example: tournament 42 gives "42_1".
        string tournamentIdSeason = string.Format("{0}_{1}", this.previousTournamentId.Value, 1);
        RankingUser myRanking = this.previousTournamentId == null ? null : this.rankingManager.Rankings[tournamentIdSeason].User;
        // With no own entry, the position is blank and the score shows "0".
        replaceObj["position"] = myRanking == null ? string.Empty : myRanking.Position.ToString();
        replaceObj["battlePoints"] = myRanking == null ? "0" : myRanking.Score.ToString();
        replaceObj["tournamentId"] = this.previousTournamentId == null ? tournamentInfo.TournamentId : this.previousTournamentId.Value;
        this.gameObject.GetComponent<LocaleFiller>().Refresh(replaceObj);
        yield return null;
    }

    private IEnumerator SetupGrid(int? tournamentId, int? rankingId)
    {

        Debug.Log("Create hall items view");
        if (tournamentId.HasValue && rankingId.HasValue)
        {
            string tournamentIdSeason = string.Format("{0}_{1}", tournamentId.Value, 1);
            var slotsCount = 0;
            // The ranking is found with the same "tournament_1" key that Setup uses.
            foreach (var user in this.rankingManager.Rankings[tournamentIdSeason].TopUsers)
            {
                // Only the first MAX_SLOTS top users are shown, and any extras are skipped.
                if (slotsCount >= MAX_SLOTS)
                    break;
                var item = GameObject.Instantiate(this.RankingHallItem);
                var view = item.GetComponent<RankingHallSlotView>();
                // A user with no stored picture gets an empty URL, which the slot view treats as
                // no picture.
                var pictureUrl = !this.rankingManager.PicturesUrl.ContainsKey(user.VgnId) ? string.Empty : this.rankingManager.PicturesUrl[user.VgnId];
                var rewards = this.rankingManager.GetTournamentRewards(rankingId.Value);
                // The rewards shown for each user come from the ranking's reward table at that
                // user's position.
                view.SetupData(user, rewards.Get(user.Position), pictureUrl);

                item.transform.AttachToParent(this.grid.transform);
                this.hallItemsView.Add(view);
                slotsCount++;
                this.grid.repositionNow = true;
                // Yielding after each slot spreads the instantiation over frames. Setting
                // repositionNow each time lets the grid lay out rows as they appear.
                yield return null;
            }
            this.grid.repositionNow = true;
            // The scroll view is reset after the last slot, so the list starts from its top
            // position.
            this.scrollView.ResetPosition();
            this.gridCreated = true;
        }
    }    
}
