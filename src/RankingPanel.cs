/*
 * Panel showing the current tournament standings. Init resolves the services and the scroll view.
 * Setup fills the user's own summary texts and the gaming-network button. OnActive reads the
 * remaining tournament time and starts a coroutine that adds the top users one row per frame.
 * Updating counts that time down and refreshes the text each frame, and OnDisable destroys the
 * rows. Setup creates replaceObj and Updating writes into it, so Setup must run before Updating
 * ticks with time left.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Facades.Gaming;
using Calnorex.Game.Models.Popups;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Facades.Rankings;
using Calnorex.Game.Multiplayer;
using Calnorex.Game.HUD;

using System.Collections;
using System.Collections.Generic;

public class RankingPanel : PopupPanel
{
	public UnityEngine.GameObject RankingItem;
	
	private const int MAX_ITEMS = 50;
	
	/// <summary>
	/// Seconds left, read again at each activation and decreased by frame time in Updating.
	/// </summary>
	private double remainingTime;

	protected UIGrid itemsGrid;
    protected UIScrollView scrollView;

	private RankingManager rankingManager;
	private ArenaFacade arenaFacade;
	private RankingFacade rankingFacade;
	private I18n i18n;
	private GamingFacade gamingFacade;
	private ICoroutineRunner coroutineRunner;
	private PopupManager popupManager;

	/// <summary>
	/// Holds the rows SetupGrid creates, so OnDisable can destroy them.
	/// </summary>
	private List<UnityEngine.GameObject> rankingItemsList;
	private Calnorex.Game.Models.Rankings.RankingUser user;
	private Dictionary<string, object> replaceObj;	

	public override bool RequiresContext
	{
		get{return false;}
	}
	
	protected override void Init()
    {
		base.Init();

		this.gamingFacade = Context.Instance.GetObject<GamingFacade>("gamingFacade");
		this.rankingManager = Context.Instance.GetObject<RankingManager>("rankingManager");
		this.arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
		this.rankingFacade = Context.Instance.GetObject<RankingFacade>("rankingFacade");
		
		this.scrollView = UnityUtils.GetComponentByName<UIScrollView>(this.gameObject, "holder");
		this.i18n = Context.Instance.GetObject<I18n>("i18n");
		this.coroutineRunner = Context.Instance.GetObject<ICoroutineRunner>("coroutineRunner");
		this.popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
		
		this.rankingItemsList = new List<UnityEngine.GameObject>();
	}

	public override void OnActive()
	{
		this.remainingTime = this.rankingManager.GetTournamentRemainingTime();
		// Gives the list a downward push of 4 on y at each activation.
		scrollView.currentMomentum = new UnityEngine.Vector3(0, -4, 0);
		// Rows are rebuilt on every activation, after OnDisable has destroyed the previous set.
		this.StartCoroutine(this.SetupGrid());
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		foreach(var item in this.rankingItemsList) 
			UnityEngine.Object.Destroy(item);
		
		// A fresh list replaces the old one, whose objects were just destroyed.
		this.rankingItemsList = new List<UnityEngine.GameObject>();
	}

	public override IEnumerator Setup()
	{
		this.user = this.rankingManager.CurrentRanking.User;

		this.replaceObj = new Dictionary<string, object>();
		this.replaceObj["userName"] = this.user.Nickname;
		this.replaceObj["userRanking"] = this.user.Position;
		this.replaceObj["battlePoint"] = this.user.Score;
		this.replaceObj["historicalBattlePoint"] = this.arenaFacade.GetBattlePoints();
		this.replaceObj["userWins"] = this.arenaFacade.GetWonBattles();
		this.replaceObj["userLoses"] = this.arenaFacade.GetLostBattles();
		this.replaceObj["tournamentId"] = this.rankingFacade.GetTournamentsInfo().TournamentId;
		// Stays empty until Updating formats the time on a frame where time remains.
		this.replaceObj["remainingTime"] = string.Empty;
		
		if (this.gamingFacade.IsEnabled())
		{
			var gamingNetwork = this.gamingFacade.ActiveNetwork;
			this.replaceObj["GamingNetwork"] = gamingNetwork.Name;

			var gamingIconSprite = UnityUtils.GetComponentByName<UISprite>(this.gameObject, "userRanking/btnGamingNetwork/iconHolder/icon");
			// The icon sprite is the network name with "Icon" appended; when gaming is disabled,
			// the button is hidden instead.
			gamingIconSprite.spriteName = string.Concat(gamingNetwork.Name, "Icon");
		}
		else
			UnityUtils.GetGameObjectByName(this.gameObject, "userRanking/btnGamingNetwork").SetActive(false);
		
		var userBadgeView = UnityUtils.GetComponentByName<UserBadgeView>(this.gameObject, "userRanking/shieldAndStars");
		userBadgeView.Setup(this.arenaFacade.GetBattlePoints());
		
		GetComponent<LocaleFiller>().Refresh(replaceObj);

		yield return null;
	}

	protected override void Updating()
	{
		base.Updating();

		// Stops once the time reaches zero or less. The last refresh may format a slightly
		// negative value: 0.3 with a frame time of 0.5 gives -0.2, and then updates stop.
		if (remainingTime > 0)
		{
			this.remainingTime -= UnityEngine.Time.deltaTime;
			this.replaceObj["remainingTime"] = DateTimeHelper.RoundFloorFormat((float)remainingTime, i18n);
			GetComponent<LocaleFiller>().Refresh(replaceObj);
		}
	}
	
	#region private methods
	
    IEnumerator SetupGrid()
    {	
		// itemsGrid is assigned only here, and the scroll view is fetched again.
		itemsGrid = UnityUtils.GetComponentByName<UIGrid>(this.gameObject, "holder/grid");
		scrollView = UnityUtils.GetComponentByName<UIScrollView>(this.gameObject, "holder");
		
		int itemsCount = 0;
		
        foreach (var user in rankingManager.CurrentRanking.TopUsers)
        {	
			// The check runs before each add with ">", so rows are created while itemsCount is 0
			// through 50, at most 51 rows.
			if (itemsCount > MAX_ITEMS)
				break;
			
			var item = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.RankingItem as UnityEngine.Object);
            var view = item.GetComponent<RankingSlotView>();

			// A user with no known picture gets an empty string, and RankingSlotView then leaves
			// the picture loader alone.
			string pictureUrl = rankingManager.PicturesUrl.ContainsKey(user.VgnId) ? rankingManager.PicturesUrl[user.VgnId] : string.Empty;
			view.SetupData(user, pictureUrl);

            UnityUtils.AttachToParent(item.transform, itemsGrid.transform);
            itemsGrid.repositionNow = true;

			rankingItemsList.Add(item);
			
			itemsCount++;

			// One row per frame spreads the instantiation work over several frames.
			yield return null;
        }
		
		// Runs after the loop ends, whether it finished or hit the cap.
		this.scrollView.ResetPosition();
	}

	public void OnGamingNetworkClicked()
	{
		// Runs on the shared coroutine runner rather than on this component.
		coroutineRunner.Execute(WaitAndShowLeaderboard("WonBattles"));
	}

	/// <summary>
	/// Only waits until the call completes; the result is not inspected.
	/// </summary>
	IEnumerator WaitAndShowLeaderboard(string name)
	{
		var result = gamingFacade.ShowLeaderboard(name);
		while (!result.IsDone)
		{
			yield return null;
		}
	}
	
	#endregion
}
