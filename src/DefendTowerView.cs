/*
 * Shows a card for an enemy army, with one portrait per unit of the army's first wave, a
 * countdown, and cost icons for the defend and ambush buttons. Refresh rebuilds everything from
 * the DefendTowerCard: it looks up the label and texture, creates portraits keyed 1 to the unit
 * count, and fills the texts. OnNext and OnBack page through the portraits, which all render into
 * the same texture. Updating counts the timer down each frame and closes the card when it runs
 * out. OnDefend and OnSkip pass the card to its own handlers before closing, and Removing disposes
 * of the unit portraits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Game.Models.Armies;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;



public class DefendTowerView : GameCardView
{   
    private UITexture charTexture;
    private ViewPortrait charPortrait;
    private string animation;
    
    private Calnorex.Commons.Locale.I18n i18n;
    private float remainingTime;
    private bool animating;
    
    private int unitsCount;

    /// <summary>
    /// One-based index into unitsViews of the portrait on screen. It starts at 1, and the paging
    /// methods and CreateUnitsView keep it between 1 and unitsCount.
    /// </summary>
    private int currentUnitIdx=1;
    private ViewPortrait currentPortrait;
    /// <summary>
    /// Portraits keyed by their one-based position in the wave, matching currentUnitIdx, so key 1
    /// is the wave's first unit.
    /// </summary>
    private Dictionary<int,ViewPortrait> unitsViews;

    /// <summary>
    /// Localization values for the texts. UpdateTexts builds them and Refresh calls UpdateTexts, so
    /// Updating relies on a Refresh having run first.
    /// </summary>
    private Dictionary<string, object> replaceObj;

    private UILabel unknownEnemeyLabel;

    protected override void Init()
    {
        base.Init();

        this.FrontFace.SetActive(true);
    }

    private ViewPortrait CreateViewPortrait(string prefabPath, string animatorPath, UITexture renderTarget)
    {
        
        return PortraitsManager.Instance.CreatePortrait(prefabPath, animatorPath, renderTarget) as ViewPortrait;
    }
    
    public override void FlipToBack()
    {
        this.GetComponent<RadioButtonContainer>().Reset();
        base.FlipToBack();
    }

    public override void Refresh()
    {
        base.Refresh();
        // Fetched again on every Refresh. GetRemainingTime uses it to format the countdown.
        this.i18n = Calnorex.Commons.Injection.Context.Instance.GetObject<I18n>("i18n");
        var card = this.Card as DefendTowerCard;
        
        // The label and the texture are looked up before CreateUnitsView, because ShowUnitView
        // toggles both of them.
        unknownEnemeyLabel = UnityUtils.GetComponentByName<UILabel>(FrontFace,"window/Unknow");

        charTexture = UnityUtils.GetComponentByName<UITexture>(this.FrontFace, "window/charTexture");
        animation="CardIntro";

        // The portraits are built before remainingTime is set. UpdateTexts at the end reads both
        // the unit count and the timer.
        CreateUnitsView(card.EnemyArmy);

        remainingTime = card.RemainingTime;

        // With no costs, the whole cost group is hidden. With one cost, only cost1 is shown, using
        // CostInfo[0]'s icon. With two or more, the costs group shows the first two icons, and any
        // further costs have no slot. For example, two costs fill costs/cost1 and costs/cost2.
        if (card.CostInfo == null || card.CostInfo.Length == 0)
        {
            UnityUtils.GetGameObjectByName(FrontFace, "btns/costDefend").SetActive(false);
        }
        else //tiene coste y lo mostramos
        {
            UnityUtils.GetGameObjectByName(FrontFace, "btns/costDefend").SetActive(true);

            UnityUtils.GetGameObjectByName(FrontFace, "btns/costDefend/cost1").SetActive(card.CostInfo != null && card.CostInfo.Length == 1);
            if (card.CostInfo != null && card.CostInfo.Length == 1)
            {
                UnityUtils.GetComponentByName<UISprite>(FrontFace, "btns/costDefend/cost1/iconHolder/currencyIcon").spriteName = card.CostInfo[0].iconName;
            }

            UnityUtils.GetGameObjectByName(FrontFace, "btns/costDefend/costs").SetActive(card.CostInfo != null && card.CostInfo.Length > 1);
            if (card.CostInfo != null && card.CostInfo.Length > 1)
            {
                UnityUtils.GetComponentByName<UISprite>(FrontFace, "btns/costDefend/costs/cost1/iconHolder/currencyIcon").spriteName = card.CostInfo[0].iconName;
                UnityUtils.GetComponentByName<UISprite>(FrontFace, "btns/costDefend/costs/cost2/iconHolder/currencyIcon").spriteName = card.CostInfo[1].iconName;
            }
        }

        // The ambush button follows the same three cases, driven by AmbushCostInfo.
        if (card.AmbushCostInfo == null || card.AmbushCostInfo.Length == 0)
        {
            UnityUtils.GetGameObjectByName(FrontFace, "btns/costAmbush").SetActive(false);
        }
        else //tiene coste y lo mostramos
        {
            UnityUtils.GetGameObjectByName(FrontFace, "btns/costAmbush").SetActive(true);

            UnityUtils.GetGameObjectByName(FrontFace, "btns/costAmbush/cost1").SetActive(card.AmbushCostInfo != null && card.AmbushCostInfo.Length == 1);
            if (card.AmbushCostInfo != null && card.AmbushCostInfo.Length == 1)
            {
                UnityUtils.GetComponentByName<UISprite>(FrontFace, "btns/costAmbush/cost1/iconHolder/currencyIcon").spriteName = card.AmbushCostInfo[0].iconName;
            }

            UnityUtils.GetGameObjectByName(FrontFace, "btns/costAmbush/costs").SetActive(card.AmbushCostInfo != null && card.AmbushCostInfo.Length > 1);
            if (card.AmbushCostInfo != null && card.AmbushCostInfo.Length > 1)
            {
                UnityUtils.GetComponentByName<UISprite>(FrontFace, "btns/costAmbush/costs/cost1/iconHolder/currencyIcon").spriteName = card.AmbushCostInfo[0].iconName;
                UnityUtils.GetComponentByName<UISprite>(FrontFace, "btns/costAmbush/costs/cost2/iconHolder/currencyIcon").spriteName = card.AmbushCostInfo[1].iconName;
            }
        }

        UpdateTexts();
    }

    private void UpdateTexts()
    {
        // Starts from the card's own replacement values each time, then overwrites the paging and
        // timer keys. Viewing the second of three units gives current "2" and total "3".
        replaceObj = Card.GetLocReplaceObject();
        replaceObj["current"]=currentUnitIdx.ToString();
        replaceObj["total"]=unitsCount.ToString();

        replaceObj["Timer"]=GetRemainingTime();

        RefreshLocalization(replaceObj);
    }

    private void CreateUnitsView(EnemyArmy enemyArmy)
    {
        // Drops the portraits from any earlier Refresh, so a new army leaves no old ones behind.
        RemoveUnitsViews();
        unitsViews=new Dictionary<int, ViewPortrait>();
        int idx=1;
        // Only the first wave is shown. Later waves in the army get no portraits.
        var wave=enemyArmy.Waves[0];
        unitsCount=wave.Units.Count;
        foreach(var unit in wave.Units)
        {
            CreateUnitView(unit,idx);
            
            idx++;
        }

        // Shows currentUnitIdx kept within the new unit count and not otherwise reset, so a refresh
        // keeps the page being viewed.
        currentUnitIdx = Mathf.Max(1, Mathf.Min(currentUnitIdx, unitsCount));
        ShowUnitView(currentUnitIdx);
    }

    /// <summary>
    /// Removes every stored portrait and empties the map. Before the first CreateUnitsView the map
    /// is still null, and the method returns at once. currentPortrait is cleared so that
    /// ShowUnitView never hides a portrait that has been removed.
    /// </summary>
    private void RemoveUnitsViews()
    {
        if (unitsViews == null)
        {
            return;
        }
        foreach (var unitView in unitsViews.Values)
        {
            if (unitView != null)
            {
                unitView.Remove(true);
            }
        }
        unitsViews.Clear();
        currentPortrait = null;
    }

    

    public void OnNext()
    {
        // Stops at the last unit instead of wrapping: at 3 of 3, OnNext shows unit 3 again.
        currentUnitIdx = Mathf.Min(unitsCount, currentUnitIdx + 1);

        ShowUnitView(currentUnitIdx);
    }   

    public void OnBack()
    {
        // Stops at the first unit: at 1, OnBack shows unit 1 again.
        currentUnitIdx = Mathf.Max(1, currentUnitIdx - 1);

        ShowUnitView(currentUnitIdx);
    }

    protected override void Updating()
    {
        base.Updating();

        // Counts down by the frame time and rebuilds the texts every frame. For example, 2.5 s
        // left with a 0.02 s frame leaves 2.48 s. Once the value is at or below zero, the card
        // closes instead.
        if (remainingTime > 0)
        {
            this.remainingTime -= Time.deltaTime;

            replaceObj["Timer"] = this.GetRemainingTime();
            UpdateTexts();
        }
        else
        {
            Close();
        }

    }

    private void DisableButton()
    {
        
    }

    private String GetRemainingTime()
    {
        return DateTimeHelper.Format(this.remainingTime, this.i18n);
    }

    public void OnSkip()
    {
        (this.Card as DefendTowerCard).OnSkipBattle(this.Card);
        Close();
    }

    public void OnDefend()
    {
        (this.Card as DefendTowerCard).OnDefend(this.Card);
        Close();
    }

    private void CreateUnitView(EnemyUnit unit,int idx)
    {

        // The prefab path is built from the unit's view definition and then passed through
        // NameResolver with teamId "red" and the unit's level.
        var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>(); 
        var view = viewSettings.GetViewDefinition( unit.Code); 


        var prefabPath = view.Type.Path + view.Prefab;
        var originalPath=prefabPath;

        var portrait=view.PortraitAnimator;
        
        var parameters=new Dictionary<string,string>();
        parameters.Add("teamId","red");
        parameters.Add("unitLevel",unit.Level.ToString());

        prefabPath=Calnorex.Commons.Utils.Resolver.NameResolver.Resolve(originalPath,parameters);
        portrait=view.PortraitAnimator;
        // Every portrait targets the same charTexture, and ShowUnitView decides which one is
        // displayed.
        var viewPortrait=CreateViewPortrait(prefabPath, portrait, charTexture);
        viewPortrait.Enabled=true;
        unitsViews.Add(idx ,viewPortrait);
    }

    private void ShowUnitView(int idx)
    {
        
        Debug.Log("show enemy unit "+idx);
        // Hides the previous portrait first, so only one portrait drives the shared texture.
        if (currentPortrait != null)
        {
            currentPortrait.Hide();
        }

        currentPortrait=unitsViews[idx];
        if(currentPortrait != null)
        {
            
            charTexture.gameObject.SetActive(true);
            currentPortrait.Show();
            
            
            // Registers the shared texture as this portrait's render target each time it is shown.
            currentPortrait.AddRenderTarget(charTexture);

            currentPortrait.ActorView.PlayAnimation("CardIntro");
            unknownEnemeyLabel.gameObject.SetActive(false);

        }
        else
        {
            charTexture.gameObject.SetActive(false);
            unknownEnemeyLabel.gameObject.SetActive(true);

        }
    }


    /// <summary>
    /// Instantiates the prefab, swaps its animator through the item view factory, and adds an
    /// AnimationEventController to the first Animator found in its children, if there is one.
    /// Returns the root's ActorViewController.
    /// </summary>
    private ActorViewController GetActorView(string prefabPath, string animatorPath)
    {
        GameObject pathGO = GameObject.Instantiate(AssetsManager.Load<GameObject>(prefabPath));

        var itemViewFactory = Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
        itemViewFactory.ReplaceAnimator(pathGO, animatorPath);

        ActorViewController actorView = pathGO.GetComponent<ActorViewController>();

        var animator = pathGO.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.gameObject.AddComponent<AnimationEventController>();
        }
        return actorView;
    }

    public override void SetFocus(bool active)
    {
        base.SetFocus(active);

        // The animating flag stops repeated focus calls from starting more than one replay loop.
        // Hide clears the flag, so the next focus starts a loop again.
        if (!this.animating)
        {
            StartCoroutine("ReplayPortraitAnimation");
            animating = true;
        }
    }

    public override void Release()
    {
        base.Release();


        if (charPortrait != null)
        {
            charPortrait = null;
        }
        if (charTexture != null)
        {
            charTexture.mainTexture = null;
        }
        // Stops the replay loop that SetFocus started.
        StopAllCoroutines();
    }

    /// <summary>
    /// Plays the portrait animation, waits six seconds, then starts itself again by name. It
    /// repeats until StopAllCoroutines runs in Release or Removing.
    /// </summary>
    IEnumerator ReplayPortraitAnimation()
    {
        PlayPortraitAnimation();
        yield return new WaitForSeconds(6);
        StartCoroutine("ReplayPortraitAnimation");
    }

    public override void Show()
    {
        base.Show();

        if (this.charPortrait != null)
        {
            this.charPortrait.Enabled = true;
            this.charPortrait.Show();
        }
    }

    public override void Hide()
    {
        base.Hide();
        if (this.charPortrait != null)
        {
            this.charPortrait.Enabled = false;
            this.charPortrait.Hide();
        }
        this.animating = false;
    }

    private void PlayPortraitAnimation()
    {
        // Does nothing unless charPortrait and its animator both exist.
        if (this.charPortrait != null && this.charPortrait.ActorView.Animator != null)
        {
            this.charPortrait.ActorView.PlayAnimation(this.animation,0.1f);
        }
    }

    protected override void Removing()
    {
        base.Removing();

        if (this.charPortrait != null)
        {
            this.charPortrait.Remove(true);
            this.charPortrait = null;
        }
        // Also removes the unit portraits and stops the replay loop.
        RemoveUnitsViews();
        StopAllCoroutines();
    }

    /// <summary>
    /// Notifies whoever set OnClose, passing the card. If no handler is set, nothing happens.
    /// </summary>
    public void Close()
    {
        if (this.OnClose != null)
        {
            this.OnClose(this.Card);
        }
    }
}
