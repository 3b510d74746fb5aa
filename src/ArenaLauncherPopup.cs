/*
 * Runs the arena entry popup. Setup loads the current ranking, then SetData fills in the player's
 * name, category, battle points, wins, losses, tournament, ranking, remaining tournament time,
 * rewards and photo. Pressing attack fetches an opponent on a coroutine behind a loading wheel,
 * and on success shows the opponent's info, unit cards and picture. Attacking the opponent either
 * warns about a small army or goes straight to arena setup. A successful setup closes the popup
 * and switches to the Combat world. The opponent panel and loadingWheel are switched against each
 * other at each step, while Updating counts down the tournament time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Facades.Socials;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.Users;
using Calnorex.Commons.Models.Users;
using Calnorex.Commons.Models.Views.Definitions;

using Calnorex.Game.Facades.Combat;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Users;
using Calnorex.Game.Facades.Arena;
using Calnorex.Game.Facades.Rankings;
using Calnorex.Game.Facades.Units;

using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Arena;
using Calnorex.Game.Models.Arena.Definitions;
using Calnorex.Game.Models.Rankings;
using Calnorex.Game.Models.Items;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;

using Calnorex.Game.UI;
using Calnorex.Game.UI.Parts.Cards;

using Calnorex.Game.Settings.Units;

using Calnorex.Game.Multiplayer;

using Calnorex.Game.Settings.Arena;

public class ArenaLauncherPopup : FortressPopup
{
    /// <summary>
    /// It is static, so its value outlives any one popup. While it is false, a successful setup
    /// passes true into MissionData and then sets it, so later setups pass false.
    /// </summary>
    public static bool ArenaPresented = false;

    /// <summary>
    /// An army with fewer available units than this, for example 4, triggers the low-units warning
    /// before attacking.
    /// </summary>
    private const int MIN_UNITS_TO_ATTACK = 5;

    private const string OPERATION_DEPRECATED = "Deprecated";
    private const string MESSAGE_DEPRECATED = "This method is deprecated";
    private const string GENERIC_CONFIRMATION_POPUP_VIEW = "ConfirmationPopup";
    private const string CONFIRMATION_POPUP_MESSAGE_LOW_UNITS = "LowUnitsWarning";
    private const string WORLD_SWITCHER = "worldSwitcher";
    private const string COMBAT_WORLD = "Combat";
    private const string SET_MULTIPLAYER_DEFENSE = "setMultiplayerDefense";
    private const string ARENA_RANKING_POPUP_VIEW = "ArenaRankingPopup";
    /// <summary>
    /// Fight button shown when the fight has a combat cost; the WithoutCost variant is shown
    /// otherwise.
    /// </summary>
    private const string OPPONENT_WITH_COST_PATH = "content/opponent/btnFight2";
    private const string OPPONENT_WITHOUT_COST_PATH = "content/opponent/btnFight2WithoutCost";
    private const string BATTLE_COST_PATH = "content/opponent/btnFight/cost/iconHolder/AttackCostAmount";
    private const string OPPONENT_HERO_POPUP_VIEW = "Hero/OpponentHeroPopup";

    public UserBadgeView UserBadge;
    public UserBadgeView OpponentBadge;

    public ExternalPictureLoader userPicture;
    public ExternalPictureLoader opponentPicture;

    public GameObject tournament;
    public GameObject opponent;
    public GameObject loadingWheel;

    private I18n i18n;
    private PopupManager popupManager;
    private UserFacade userFacade;
    private ArenaFacade arenaFacade;
    private CombatFacade combatFacade;
    private RankingManager rankingManager;
    private RankingFacade rankingFacade;
    private SocialFacade socialFacade;
    private HeroFacade heroFacade;
    private TutorialUIInteractionController interactionController;
    private UnitFacade unitFacade;
    private UnitSettings unitSettings;
    private ViewSettings viewSetting;

    private double remainingTime;
    /// <summary>
    /// Set when an opponent is fetched. It is the player used by the arena checks, the arena setup
    /// and the combat mission.
    /// </summary>
    private ArenaPlayer selectedOpponent = null;

    /// <summary>
    /// Non-null while GetOpponent runs, which stops AttackPressed from starting a second fetch.
    /// </summary>
    private Coroutine attackPressedCoroutine;

    /// <summary>
    /// Built from the opponent's army when it contains a hero, and read by the opponent hero popup.
    /// </summary>
    private Unit opponentHero;

    public Action OnClosePressed;

    // Prefab
    public UIGrid OpponentUnitsGrid;
    public GameObject UnitItemPrefab;

    public ArenaLauncherPopup()
    {
        HelpButtonEnabled = true;
        HelpId = "Arena";
        LayerType = PopupLayerType.UI_2D;
        BlockScreen = true;
        CloseButtonEnabled = true;
        CloseOnBackgroundClick = false;
        HidesHUDEnabled = true;
        OnClosePressed = null;
    }

    /// <summary>
    /// Resolves the services that SetData, the opponent fetch and the arena setup rely on.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        i18n = Context.Instance.GetObject<I18n>("i18n");
        popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
        userFacade = Context.Instance.GetObject<UserFacade>("userFacade");
        arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");
        combatFacade = Context.Instance.GetObject<CombatFacade>("combatFacade");
        rankingManager = Context.Instance.GetObject<RankingManager>("rankingManager");
        rankingFacade = Context.Instance.GetObject<RankingFacade>("rankingFacade");
        socialFacade = Context.Instance.GetObject<SocialFacade>("socialFacade");
        interactionController = Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");
        unitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
        unitSettings = SettingsModel.Instance.GetSettings<UnitSettings>();
        viewSetting = SettingsModel.Instance.GetSettings<ViewSettings>();
    }

    /// <summary>
    /// Runs after the ranking load in Setup, so CurrentRanking and the tournament time reflect that
    /// load.
    /// </summary>
    private void SetData()
    {
        IUserService userService = Context.Instance.GetObject<UserService>("userService");
        User user = userService.GetUser();

        CategoryDefinition categoryDefinition = arenaFacade.GetCurrentCategory();
        int battlePoints = arenaFacade.GetBattlePoints();

        UserBadge.Setup(battlePoints);

        SetReplaceValue("userName", userFacade.GetNickname());
        SetReplaceValue("userCategoryId", categoryDefinition.Type + categoryDefinition.Level);
        SetReplaceValue("BP", battlePoints);
        SetReplaceValue("wonBattles", arenaFacade.GetWonBattles());
        SetReplaceValue("lostBattles", arenaFacade.GetLostBattles());
        SetReplaceValue("tournamentId", rankingFacade.GetTournamentsInfo().TournamentId);

        // With no current ranking, a placeholder is built from the user's ids and nickname, with
        // both numeric values set to 0.
        RankingUser rankingUser = (rankingManager.CurrentRanking != null) ? 
                                    rankingManager.CurrentRanking.User : 
                                    new RankingUser(user.Id, user.VgnId, userFacade.GetNickname(), 0, 0);

        SetReplaceValue("ranking", rankingUser.Position);
        SetReplaceValue("rankingBP", rankingUser.Score);

        // The tournament time is read once here and then counted down locally in Updating.
        remainingTime = rankingManager.GetTournamentRemainingTime();
        RefreshRemainingTime();
        RefreshRewards();

        // User photo
        string pictureUrl = socialFacade.GetSocialUser().PictureUrl;
        RefreshPhoto(userPicture, pictureUrl);

        RefreshLocalization();
    }

    /// <summary>
    /// A null loader is skipped.
    /// </summary>
    private void RefreshPhoto(ExternalPictureLoader loader, string url)
    {
        if (loader != null)
        {
            loader.SetURL(url);
        }
    }

    private void RefreshRewards()
    {
        // Rewards fill the slots reward1, reward2, ... in the order returned. Each slot gets its
        // icon and an "x{quantity}" label, so a quantity of 5 shows x5. A null result leaves the
        // slots unchanged.
        IEnumerable<ItemInfo> rewards = rankingFacade.GetRewards(rankingFacade.GetTournamentsInfo().RankingId, 1);
        if (rewards != null)
        {
            int index = 1;
            foreach (ItemInfo reward in rewards)
            {
                var iconSprite = UnityUtils.GetComponentByName<UISprite>(gameObject, string.Format("content/tournament/reward/reward{0}/iconHolder/icon", index));
                iconSprite.spriteName = reward.iconName;
                iconSprite.MakePixelPerfect();

                UILabel quantityLabel = UnityUtils.GetComponentByName<UILabel>(gameObject, 
                    string.Format("content/tournament/reward/reward{0}/quantity", index));

                quantityLabel.text = string.Format("x{0}", reward.quantity);

                index++;
            }
        }
    }

    private void RefreshRemainingTime()
    {
        SetReplaceValue("remainingTime",
                         DateTimeHelper.RoundFloorFormat((float )remainingTime, i18n));
        RefreshLocalization();
    }

    public override System.Collections.IEnumerator Setup()
    {
        // Waits for the ranking data so SetData can read CurrentRanking and the tournament time.
        yield return StartCoroutine(rankingManager.LoadCurrentRankingData());
        SetData();
    }

    protected override void Updating()
    {
        base.Updating();

        if (remainingTime > 0)
        {
            remainingTime -= Time.deltaTime;

            // Time keeps counting down in the background, but the label is refreshed only while
            // the popup is in the foreground.
            if (!IsOnBackground)
            {
                RefreshRemainingTime();
            }
        }
    }

    private AsyncResult<IList<ArenaPlayer>> GetOpponents()
    {
        return new AsyncResult<IList<ArenaPlayer>>(OPERATION_DEPRECATED, MESSAGE_DEPRECATED);
    }

    private void HandleArenaOpponentSelected()
    {
        // The warning appears only when the arena check succeeds and the army has fewer than
        // MIN_UNITS_TO_ATTACK units, for example 3 of 5. In every other case SetupArena runs and
        // TrySetUpArena decides.
        if (arenaFacade.CanSetUpArena(selectedOpponent).Success && combatFacade.GetAvailableUnits().TotalCount < MIN_UNITS_TO_ATTACK)
        {
            // SetupArena is passed as the confirmation popup's callback. The opponent panel comes
            // back right away so it stays usable behind the warning.
            ShowLowUnitsWarning();
            opponent.SetActive(true);
            loadingWheel.SetActive(false);
        } else
        {
            SetupArena();
        }
    }

    private void ShowLowUnitsWarning()
    {
        var popup = popupManager.Create<GenericConfirmationPopup>(GENERIC_CONFIRMATION_POPUP_VIEW);
        popup.SetData(ConfirmationLayout.TwoButtons, SetupArena);
        popup.SetMessageId(CONFIRMATION_POPUP_MESSAGE_LOW_UNITS);
        popupManager.Show(popup, PopupShowOption.OnTop);
    }

    private void SetupArena()
    {
        // The result arrives later through HandleArenaSetup.
        arenaFacade.TrySetUpArena(selectedOpponent, HandleArenaSetup);
    }

    private void HandleArenaSetup(bool success)
    {
        if (success)
        {
            // Closes before switching worlds. selectedOpponent is still read after the close.
            Close();

            var worldSwitcher = Context.Instance.GetObject<WorldSwitcher>(WORLD_SWITCHER);
            worldSwitcher.SwitchTo(COMBAT_WORLD, new MissionData(selectedOpponent, !ArenaPresented));
            ArenaPresented = true;
        }
        else
        {
            // On failure, the opponent panel is shown again and the wheel is hidden.
            opponent.SetActive(true);
            loadingWheel.SetActive(false);
        }
    }

    private void GoToSetDefense()
    {
        var worldSwitcher = Context.Instance.GetObject<WorldSwitcher>(WORLD_SWITCHER);
        worldSwitcher.SwitchTo(COMBAT_WORLD, SET_MULTIPLAYER_DEFENSE);
    }

    /// <summary>
    /// id picks the ranking popup's first panel: 0 from StatsPressed, 1 from RewardsInfoPressed and
    /// 3 from CategoriesInfoPressed.
    /// </summary>
    private void ShowStatsPopup(int id)
    {
        var popup = popupManager.Create<RankingPopup>(ARENA_RANKING_POPUP_VIEW);
        popup.firstPanel = id;
        popupManager.Show(popup, PopupShowOption.Over);
    }

    public void AttackPressed()
    {
        if (attackPressedCoroutine == null)
        {
            attackPressedCoroutine = StartCoroutine(GetOpponent());
        }
    }

    public IEnumerator GetOpponent()
    {
        // The async result is polled once per frame until IsDone.
        var enemy = arenaFacade.GetOpponent();
        tournament.SetActive(false);
        loadingWheel.SetActive(true);

        while (!enemy.IsDone)
        {
            yield return null;
        }

        loadingWheel.SetActive(false);
        // On error the tournament view returns and no opponent is shown.
        if (enemy.HasError)
        {
            tournament.SetActive(true);
        }
        else
        {
            opponentPicture.Disable();
            selectedOpponent = enemy.Data;
            RefreshOpponentInfo(enemy.Data);
            // Unit cards are built before the opponent panel appears. The picture then loads on
            // its own coroutine, which is not awaited.
            yield return StartCoroutine(RefreshOpponentUnits(enemy.Data));
            opponent.SetActive(true);
            StartCoroutine(LoadOpponentPicture(enemy.Data.VgnId));
        }
        // Cleared on both paths so AttackPressed can start a new fetch.
        attackPressedCoroutine = null;
    }

    private void RefreshOpponentInfo(ArenaPlayer arenaPlayer)
    {
        ItemInfo combatCost = arenaFacade.GetCombatCost();

        // Exactly one of the two fight buttons is active, chosen by whether a combat cost exists.
        UnityUtils.GetGameObjectByName(gameObject, OPPONENT_WITH_COST_PATH)
            .SetActive(combatCost != null);

        UnityUtils.GetGameObjectByName(gameObject, OPPONENT_WITHOUT_COST_PATH)
            .SetActive(combatCost == null);

		if (combatCost != null)
        {
		    SetReplaceValue("combatCostAmount", combatCost.quantity);
            
            UISprite costItemSprite = UnityUtils.GetComponentByName<UISprite>(gameObject, BATTLE_COST_PATH);
            NGUIUtils.ChangeSprite(costItemSprite, combatCost.atlasName, combatCost.iconName);
		}

        ItemInfo opponentCost = arenaFacade.GetChangeOpponentCost();

        SetReplaceValue("changeOpponentCost", opponentCost.quantity);

        SetReplaceValue("opponentName", arenaPlayer.Nickname);
        CategoryDefinition categoryDefinition = arenaFacade.GetCategoryByPoints(arenaPlayer.BattlePoints);
        SetReplaceValue("opponentCategoryId", categoryDefinition.Type + categoryDefinition.Level);

        OpponentBadge.Setup(arenaPlayer.BattlePoints);

        RefreshLocalization();
    }

    private IEnumerator RefreshOpponentUnits(ArenaPlayer arenaPlayer)
    {
        // Unity destroys objects at the end of the frame, so the yield lets the old cards go
        // before the new ones are added.
        UnityUtils.DestroyChildren(OpponentUnitsGrid.transform);
        yield return null;
        
        // Reset so the hero from a previous opponent is not kept when the new army has none.
        opponentHero = null;

        EnemyUnit enemy;
        for (int i = 0; i < arenaPlayer.Army.Units.Count; i++)
        {
            enemy = arenaPlayer.Army.Units[i];

            UnitDefinition unitDefinition = unitFacade.GetUnitDefinition(enemy.Code);
            ViewDefinition viewDefinition = viewSetting.GetViewDefinition(enemy.Code);
            List<Equipment> equipments = unitSettings.GetEquipments(enemy.Equipments);

            // Each card uses the Red team, the Invoke button type and Info mode.
            var model = new UnitCardModel(
                            unitDefinition, 
                            viewDefinition,
                            enemy.Level,
                            Calnorex.Game.Models.Users.Team.Red, 
                            equipments, 
                            enemy.Customization, 
                            Calnorex.Game.Models.Cards.ButtonType.Invoke, 
                            StockableCardMode.Info);

            // Card names follow the army index: index 3 gives the object name OpponentUnitItem03
            // and the interaction id iconIcon3.
            var icon = CreateIcon("Icon" + i, i);
            icon.SetModel(model);
            icon.OnClicked = OnItemClicked;

            // If the army has several heroes, the last one in the list is kept.
            if (unitFacade.IsHero(enemy.Code))
            {
                opponentHero = new Unit(unitDefinition,
                                        enemy.Level,
                                        UnitTeam.Attacker,
                                        unitSettings.GetEquipments(enemy.Equipments), 
                                        enemy.Customization,
                                        enemy.Id); 
            }
        }

        // Asks the grid to lay out the new cards.
        OpponentUnitsGrid.repositionNow = true;
    }

    private IEnumerator LoadOpponentPicture(long vgnId)
    {
        AsyncResult<string> urlResult = socialFacade.GetPictureUrl(vgnId);

        // Polled once per frame. A failed lookup leaves the opponent picture as GetOpponent left
        // it, disabled.
        while (!urlResult.IsDone)
        {
            yield return null;
        }

        if (urlResult.Success)
        {
            RefreshPhoto(opponentPicture, urlResult.Data);
        }
    }

    public void OnItemClicked(ICardStockable cardStockable)
    { 
        // Hero cards open the opponent hero popup with the hero built in RefreshOpponentUnits.
        // Other units open a character info popup.
        if (unitFacade.IsHero(cardStockable.ItemCode))
            ShowOpponentHeroPopup();
        else
        {
            var popup = CharacterInfoPopup.Create(cardStockable);
            popupManager.Show(popup, PopupShowOption.Over);
        }            
    }

    private void ShowOpponentHeroPopup()
    {
        var popup = popupManager.Create<OpponentHeroPopup>(OPPONENT_HERO_POPUP_VIEW);
        popup.SetOpponentHeroInfo(opponentHero);

        popupManager.Show(popup, PopupShowOption.Over);
    }

    private CharacterSelectorIcon CreateIcon(string interactionSuffix, int idx)
    {
        // Pads indices below 10 to two digits: 7 becomes "07", and 12 stays "12".
        var formattedIdx = idx >= 10 ? idx.ToString() : "0" + idx.ToString();

        GameObject obj;

        var instantiate = false;

        instantiate = true;
        obj = (GameObject)Instantiate(UnitItemPrefab);

        obj.transform.AttachToParent(OpponentUnitsGrid.transform);
        obj.name = "OpponentUnitItem" + formattedIdx;
        obj.SetActive(true);

        // When the prefab has an interaction filter, the filter is registered with the tutorial
        // controller under its id.
        UIInteractionFilter filter = obj.GetComponent<UIInteractionFilter>();
        if (filter != null)
        {
            filter.interactionId = "icon" + interactionSuffix;

            if (instantiate)
            {
                interactionController.AddFilter(filter.interactionId, filter);
            }
        }

        return obj.GetComponent<CharacterSelectorIcon>();
    }

    public void DefensePressed()
    {
        // Closes first, then switches to the Combat world in defense-setup mode.
        Close();
        GoToSetDefense();
    }

    public void StatsPressed()
    {
        ShowStatsPopup(0);
    }

    /// <summary>
    /// Hides the opponent panel and shows the wheel until the warning path or the setup result
    /// restores them.
    /// </summary>
    public void AttackOpponentPressed()
    {
        opponent.SetActive(false);
        loadingWheel.SetActive(true);
        HandleArenaOpponentSelected();
    }

    public void ChangeOpponentPressed()
    {
        opponent.SetActive(false);
        loadingWheel.SetActive(true);
        // OnChangeOpponent receives the outcome and, on success, fetches a new opponent.
        arenaFacade.TryChangeOpponent(OnChangeOpponent);
    }

    private void OnChangeOpponent(bool canChange)
    {
        loadingWheel.SetActive(false);

        if (canChange)
        {
            // Starts a fresh fetch. If a fetch is already running, AttackPressed does nothing.
            AttackPressed();
        }
        else
        {
            opponent.SetActive(true);
        }
    }

    public void RewardsInfoPressed()
    {
        ShowStatsPopup(1);
    }
    

    public void CategoriesInfoPressed()
    {
        ShowStatsPopup(3);
    }

    /// <summary>
    /// Runs the base close handling first, then the optional callback if one is set.
    /// </summary>
    public override void ClosePressed()
    {
        base.ClosePressed();

        if (OnClosePressed != null)
        {
            OnClosePressed();
        }
    }

    public override void BringToForeground()
    {
        base.BringToForeground();
        RefreshLocalization();
        // Little hack. After RefreshLocalization() the UIRoot will be destroyed due to DontDestroyOnLoad.
        // Please, do not remove this line until the real problem is fixed.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
