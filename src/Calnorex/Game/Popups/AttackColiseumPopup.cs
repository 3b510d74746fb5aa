/*
 * Lists up to three arena opponents for the player to attack, beside the player's own arena stats.
 * SetData hands in a pending opponent request. The Setup coroutine waits for it to finish, then
 * either builds opponent cards and fills the stats, or raises opponentsNotFound and flags an error
 * so that AfterShow closes the popup. Each card's attack click goes through HandleApply to
 * OnClickAttackButtonDelegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Facades.Rankings;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Facades.Users;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Multiplayer;
using UnityEngine;

namespace Calnorex.Game.Popups {
  public class AttackColiseumPopup : GamePopup {
    public delegate void OnClickAttackButton(ArenaPlayer arenaPlayer);

    private ArenaFacade arenaFacade;
    private RankingFacade rankingFacade;
    private UnitFacade unitFacade;
    private RankingManager rankingManager;
    private UISprite categoryProgress;
    /// <summary>
    /// Set when no opponents could be shown; AfterShow checks it to close the popup.
    /// </summary>
    private bool SetupError;

    public AttackColiseumPopup.OnClickAttackButton OnClickAttackButtonDelegate;

    private IList<ArenaPlayer> opponents;
    private AsyncResult<IList<ArenaPlayer>> opponentsResult;

    public AttackColiseumPopup()
      : base() {
      this.BlockScreen = true;
    }

    /// <summary>
    /// Raised with hasError true when the request failed, and false when it succeeded but returned
    /// no opponents.
    /// </summary>
    public event EventHandler<OpponentsNotFoundEventArgs> opponentsNotFound;

    protected override void Init() {
      this.arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
      this.rankingFacade = Context.Instance.GetObject<RankingFacade>("rankingFacade");
      this.rankingManager = Context.Instance.GetObject<RankingManager>("rankingManager");
      this.unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
      this.CloseButtonEnabled = false;
      this.CloseOnBackgroundClick = false;
      base.Init();
    }

    public void SetData(AsyncResult<IList<ArenaPlayer>> opponentsResult) {
      this.opponentsResult = opponentsResult;
    }

    public override IEnumerator Setup() {
      // A null request is treated like an unfinished one, so Setup keeps waiting until SetData
      // provides a request and that request completes.
      while (opponentsResult == null || !opponentsResult.IsDone) {
        yield return null;
      }

      if (opponentsResult.Success) {
        opponents = opponentsResult.Data;
        // A null or empty list counts as no opponents rather than as an error.
        if (opponents != null && opponents.Count > 0) {
          SetupGrid();
          Debug.Log(opponents.Count + " opponents found");
          InitData();
        }
        else {
          OpponentsNotFound(false);
          Debug.Log("No opponents");
        }
      }
      else {
        OpponentsNotFound(true);
        Debug.LogErrorFormat("Error getting opponents: {0} - {1}", opponentsResult.ErrorCode, opponentsResult.ErrorMessage);
      }
    }

    private void OpponentsNotFound(bool hasError) {
      if (this.opponentsNotFound != null) {
        opponentsNotFound(this, new OpponentsNotFoundEventArgs(hasError));
      }
      SetupError = true;
    }

    protected override void AfterShow() {
      base.AfterShow();
      if (SetupError) {
        Close();
      }
    }

    private void InitData() {
      Calnorex.Game.Models.Arena.Definitions.CategoryDefinition category;
      UserFacade userFacade = Context.Instance.GetObject<UserFacade>("userFacade");

      int userPosition = this.arenaFacade.GetBattlePoints();
      int totalMana = 0;
      category = this.arenaFacade.GetCurrentCategory();
      this.categoryProgress = UnityUtils.GetComponentByName<UISprite>(this.gameObject, "bar/level/FilledBar");
      categoryProgress.fillAmount = 0;
      // The shown level is the lower bound of the current category, the position is the ranking
      // score, and the progress bar starts empty.
      this.SetReplaceValue("userLevel", category.From);
      this.SetReplaceValue("userTotalLevel", totalMana);
      this.SetReplaceValue("userName", userFacade.GetNickname());
      this.SetReplaceValue("position", this.rankingManager.CurrentRanking.User.Score);
      this.SetReplaceValue("winAmount", this.arenaFacade.GetWonBattles());
      this.SetReplaceValue("loseAmount", this.arenaFacade.GetLostBattles());
      this.SetReplaceValue("tournamentId", this.rankingFacade.GetTournamentsInfo().TournamentId);

      UnityUtils.GetComponentByName<UserBadgeView>(this.gameObject, "bar/currentBadge").Setup(this.arenaFacade.GetBattlePoints());
      // The next badge is set up with -1 instead of a battle point count.
      UnityUtils.GetComponentByName<UserBadgeView>(this.gameObject, "bar/nextBadge").Setup(-1);
      RefreshLocalization();
    }

    /// <summary>
    /// Sorts the opponents in place by ascending army power, so the three weakest armies get cards;
    /// the cast requires the request to return a List. The grid is repositioned with its own
    /// sorting turned off, so the attach order is kept.
    /// </summary>
    private void SetupGrid() {
      ((List<ArenaPlayer>)opponents).Sort(delegate(ArenaPlayer x, ArenaPlayer y) {
        return unitFacade.GetArmyPower(x.Army) - unitFacade.GetArmyPower(y.Army);
      });
      UIGrid gridContainer = UnityUtils.GetComponentByName<UIGrid>(this.gameObject, "GridContainer");
      int i = 0;
      // With five opponents the count is 3 and cards go to indexes 0 to 2; with two opponents only
      // two cards are made.
      int count = UnityEngine.Mathf.Min(3, opponents.Count);
      for (i = 0; i < count; i++) {
        UnityEngine.Transform tr = GetCard(opponents[i], UnityEngine.Mathf.RoundToInt(i));
        UnityUtils.AttachToParent(tr, gridContainer.transform);
      }
      gridContainer.repositionNow = true;
      gridContainer.sorting = UIGrid.Sorting.None;
    }

    private UnityEngine.Transform GetCard(ArenaPlayer arenaPlayer, int size) {
      UnityEngine.GameObject gameObject = AssetsManager.LoadPrefab<UnityEngine.GameObject>("Popups/" + "ArenaItem");
      UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(gameObject);
      AttackColiseumCard card = obj.GetComponent<AttackColiseumCard>();
      // Opponents with no known picture get an empty URL, which SetUpData skips.
      string url = !this.rankingManager.PicturesUrl.ContainsKey(arenaPlayer.VgnId) ? string.Empty : this.rankingManager.PicturesUrl[arenaPlayer.VgnId];
      Models.Armies.ArmyMetadata armyMetadata = unitFacade.GetArmyMetadata(arenaPlayer.Army);
      card.SetUpData(arenaPlayer, arenaFacade.GetCombatCost(), armyMetadata, url);
      card.OnApply = new Action<ArenaPlayer>(HandleApply);
      return obj.transform;
    }

    public void HandleApply(ArenaPlayer arenaPlayer) {
      // The delegate is invoked without a null check, so it must be set before any card is
      // clicked.
      this.OnClickAttackButtonDelegate(arenaPlayer);
    }

    public override void BringToForeground() {
      base.BringToForeground();
      // The texts are refreshed each time the popup returns to the front.
      this.RefreshLocalization();
      // HACK: Essa volta e vai serve pra forçar um refresh da lista que esta sendo criada dinamicamente, onde existe o erro de ordenação
      this.gameObject.SetActive(false);
      this.gameObject.SetActive(true);
    }
  }
}
