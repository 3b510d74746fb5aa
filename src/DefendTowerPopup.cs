/*
 * Shows a timed prompt for one DefendTowerCard. SetData stores the card, and Init reads it, so
 * SetData must come first. Init fills the cost icons for the defend and ambush buttons and shows
 * the first unit of the enemy's first wave; OnNext and OnBack page through that wave's units,
 * rebuilding the portrait in charTexture. Updating counts remainingTime down each frame, refreshes
 * the localized texts and closes the popup when time runs out. OnDefend and OnSkip hand the card
 * to their callback and close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Settings;

using Calnorex.Commons.Settings.Views;

using Calnorex.Commons.Models.Views.Definitions;

using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Facades.Units;
using Calnorex.Commons.Popups;

public class DefendTowerPopup : MissionPopup {


    /// <summary>
    /// Both callbacks are invoked without a null check, so each must be assigned before its button
    /// can be pressed.
    /// </summary>
    public Action<ICard> OnDefendTower;
    public Action<ICard> OnSkipTowerBattle;

    private UITexture charTexture;
    private SingleViewPortrait charPortrait;
    private string animationId;
    /// <summary>
    /// Set once the replay coroutine runs, so paging to another known unit does not start a second
    /// replay loop.
    /// </summary>
    private bool animating;

    private int currentUnitIdx;
    private int unitsCount;

    private Dictionary<string, object> replaceObj;

    private UILabel unknownEnemeyLabel;

    /// <summary>
    /// Seconds left, copied from the card in Init and lowered by frame time in Updating; at zero or
    /// below the next Updating call closes the popup.
    /// </summary>
    private float remainingTime;

    private I18n i18n;
    private DefendTowerCard missionCard;

    public DefendTowerPopup ()
    {
        LayerType = (PopupLayerType.UI_3D);
        BlockScreen = (true);
        CloseOnBackgroundClick = (false);
        CloseButtonEnabled = (false);
    }

    protected override void Init() {

        base.Init();
        i18n = Context.Instance.GetObject<I18n>("i18n");

        GameObject holder = UnityUtils.GetGameObjectByName(gameObject, "FrontFace");
        unknownEnemeyLabel = UnityUtils.GetComponentByName<UILabel>(holder, "window/Unknow");
        charTexture = UnityUtils.GetComponentByName<UITexture>(holder, "window/charTexture");

        animationId = "CardIntro";

        remainingTime = missionCard.RemainingTime;

        // Only the first wave is paged, and unitsCount bounds OnNext.
        EnemyWave wave = missionCard.EnemyArmy.Waves[0];
        unitsCount = wave.Units.Count;

        ShowUnitPortrait(currentUnitIdx);

        // An empty cost array is treated like null, hiding the whole defend cost group. One cost
        // shows the single-icon layout; two or more show the paired layout with the icons of the
        // first two entries only, e.g. three costs show costs[0] and costs[1].
        var costs = (missionCard.CostInfo == null || missionCard.CostInfo.Length == 0)
            ? null
            : missionCard.CostInfo;
        UnityUtils.GetGameObjectByName(holder, "btns/costDefend").SetActive(costs != null);
        if (costs != null) {
            UnityUtils.GetGameObjectByName(holder, "btns/costDefend/cost1").SetActive(costs != null && costs.Length == 1);
            if (costs != null && costs.Length == 1) {
                UnityUtils.GetComponentByName<UISprite>(holder, "btns/costDefend/cost1/iconHolder/currencyIcon").spriteName = costs[0].iconName;
            }
            UnityUtils.GetGameObjectByName(holder, "btns/costDefend/costs").SetActive(costs != null && costs.Length > 1);
            if (costs != null && costs.Length > 1) {
                UnityUtils.GetComponentByName<UISprite>(holder, "btns/costDefend/costs/cost1/iconHolder/currencyIcon").spriteName = costs[0].iconName;
                UnityUtils.GetComponentByName<UISprite>(holder, "btns/costDefend/costs/cost2/iconHolder/currencyIcon").spriteName = costs[1].iconName;
            }
        }

        // Same layout rules as the defend costs, applied to the ambush button.
        var ambushCosts = (missionCard.AmbushCostInfo == null || missionCard.AmbushCostInfo.Length == 0)
            ? null
            : missionCard.AmbushCostInfo;
        UnityUtils.GetGameObjectByName(holder, "btns/costAmbush").SetActive(ambushCosts != null);
        if (ambushCosts != null) {
            UnityUtils.GetGameObjectByName(holder, "btns/costAmbush/cost1").SetActive(ambushCosts != null && ambushCosts.Length == 1);
            if (ambushCosts != null && ambushCosts.Length == 1) {
                UnityUtils.GetComponentByName<UISprite>(holder, "btns/costAmbush/cost1/iconHolder/currencyIcon").spriteName = ambushCosts[0].iconName;
            }
            UnityUtils.GetGameObjectByName(holder, "btns/costAmbush/costs").SetActive(ambushCosts != null && ambushCosts.Length > 1);
            if (ambushCosts != null && ambushCosts.Length > 1) {
                UnityUtils.GetComponentByName<UISprite>(holder, "btns/costAmbush/costs/cost1/iconHolder/currencyIcon").spriteName = ambushCosts[0].iconName;
                UnityUtils.GetComponentByName<UISprite>(holder, "btns/costAmbush/costs/cost2/iconHolder/currencyIcon").spriteName = ambushCosts[1].iconName;
            }
        }

        UpdateTexts();
    }

    public override void SetData(ICard card) {
        this.missionCard = card as DefendTowerCard;
    }

    private void UpdateTexts() {
        // The card's replacement dictionary is fetched again on every call and extended with page
        // and timer keys; e.g. the second of five units gives current "2" and total "5".
        replaceObj = missionCard.GetLocReplaceObject();
        replaceObj["current"] = (currentUnitIdx + 1).ToString();
        replaceObj["total"] = unitsCount.ToString();
        replaceObj["Timer"] = GetRemainingTime();
        RefreshLocalization(replaceObj);
    }

    public void OnNext() {
        // Clamped to the last unit: with 3 units at index 2, Min(2, 3) stays 2 and nothing is
        // rebuilt. The page text catches up on the next Updating tick, which calls UpdateTexts.
        int nextIdx = Mathf.Min(unitsCount - 1, currentUnitIdx + 1);
        if (nextIdx != currentUnitIdx) {
            currentUnitIdx = nextIdx;
            ShowUnitPortrait(currentUnitIdx);
        }
    }

    public void OnBack() {
        int nextIdx = Mathf.Max(0, currentUnitIdx - 1);
        if (nextIdx != currentUnitIdx) {
            currentUnitIdx = nextIdx;
            ShowUnitPortrait(currentUnitIdx);
        }
    }

    protected override void Updating() {
        base.Updating();
        // Each frame subtracts Time.deltaTime and re-renders the timer until the value reaches
        // zero or below.
        if(remainingTime > 0f) {

            remainingTime -= Time.deltaTime;
            replaceObj["Timer"] = GetRemainingTime();
            UpdateTexts();
        } else {
            Close();
        }
    }

    private string GetRemainingTime(){
        return DateTimeHelper.Format(remainingTime, i18n);
    }

    public void OnSkip() {
        OnSkipTowerBattle(missionCard);
        Close();
    }

    public void OnDefend() {
        OnDefendTower(missionCard);
        Close();
    }

    /// <summary>
    /// Units with Code 0 count as unknown: an empty portrait plus the unknown label, with no
    /// animation. Other units get their portrait, an immediate intro animation and the replay loop
    /// if it is not yet running.
    /// </summary>
    private void ShowUnitPortrait(int idx) {
        EnemyWave wave = missionCard.EnemyArmy.Waves[0];
        EnemyUnit unit = wave.Units[idx];

        charPortrait = CreateUnitPortrait(unit, idx);
        charPortrait.Enabled = true;
        charPortrait.Show();

        if (unit.Code == 0) {
            unknownEnemeyLabel.gameObject.SetActive(true);
        } else {
            unknownEnemeyLabel.gameObject.SetActive(false);
            charPortrait.ActorView.PlayAnimation("CardIntro");
            if (!animating) {
                StartCoroutine("ReplayPortraitAnimation");
                animating = true;
            }
        }
    }

    /// <summary>
    /// Code 0 yields an empty "Default" portrait. Otherwise the unit's view definition supplies the
    /// prefab path and portrait animator, each composed by UnitFacade with the unit's level and
    /// Team.Red, plus the holder name.
    /// </summary>
    private SingleViewPortrait CreateUnitPortrait(EnemyUnit unit, int idx) {
        SingleViewPortrait result;
        if (unit.Code == 0) {
            result = SinglePortraitManager.Instance.CreateEmpty(charTexture, "Default");
            result.Enabled = true;
            return result;
        }

        var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        ViewDefinition vdef = (ViewDefinition)viewSettings.GetViewDefinition(
            unit.Code);

        string prefabPath = UnitFacade.GetComposedData(
                    vdef.GetFullPrefabPath(), unit.Level, Team.Red);

        string animatorPath = UnitFacade.GetComposedData(
                    vdef.PortraitAnimator, unit.Level, Team.Red);

        result = SinglePortraitManager.Instance.CreatePortrait(prefabPath,
                                 animatorPath, vdef.HolderName, charTexture, "Unit");
        result.Enabled = true;
        return result;
    }

    /// <summary>
    /// Plays the animation, waits six seconds, then starts a fresh copy of itself by name, so it
    /// loops until StopAllCoroutines in Close.
    /// </summary>
    private IEnumerator ReplayPortraitAnimation() {
        PlayPortraitAnimation();
        yield return new WaitForSeconds(6f);
        StartCoroutine("ReplayPortraitAnimation");
    }

    private void PlayPortraitAnimation() {
        if (charPortrait != null &&
                charPortrait.ActorView != null &&
                charPortrait.ActorView.Animator != null) {

            charPortrait.ActorView.PlayAnimation(animationId, 0.1f);
        }
    }

    /// <summary>
    /// Releases the portrait, clears the portrait manager, drops the texture and stops the replay
    /// loop before the base close, so no coroutine keeps animating the removed portrait.
    /// </summary>
    public override void Close() {
        if(charPortrait != null) {
            charPortrait.Remove();
            charPortrait = null;
        }
        SinglePortraitManager.Instance.Clear();

        if (charTexture != null) {
            charTexture.mainTexture = null;
        }
        StopAllCoroutines();
        base.Close();
    }

}
