/*
 * Shows a mission card: cost icons, up to three level stars, a portrait rendered into a texture,
 * and a list of stat bars for unit missions. Refresh reads everything from the MissionUpgradeCard
 * and rebuilds the portrait each time, first removing the previous portrait and any boss object.
 * Castle missions also load a boss prefab and attach it to a holder inside the portrait's actor.
 * SetFocus starts a loop that replays the portrait animation every SecsBetweenAnimations seconds.
 * OnFight applies the card at most once per Refresh and then closes through OnClose, and Release
 * removes the portrait, the boss object and the loop.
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
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class MissionUpgradeCardView : GameCardView
{
    
    private UITexture charTexture;
    private ViewPortrait charPortrait;
    private string animation;
    private bool animating;
    private GameObject bossGO;
    private GameObject statsHolder;

    /// <summary>
    /// Guards Apply so that repeated presses apply the card only once. Every Refresh resets it.
    /// </summary>
    private bool fightPressed=false;

    /// <summary>
    /// Pause between replays of the portrait animation. It is 6 until Refresh copies in the card's
    /// value.
    /// </summary>
    private float secsBetweenAnimations=6f;
    public MissionUpgradeCardView() : base()
    {
        this.maxCache = 0;
    }

    protected override void Init()
    {
        base.Init();

        this.FrontFace.SetActive(true);
    }

    
    public override void Refresh()
    {
        base.Refresh();
        

        fightPressed=false;
        
        var card = this.Card as MissionUpgradeCard;
        secsBetweenAnimations=card.SecsBetweenAnimations;
        // A null CostInfo skips the icons, and the cost group is hidden further down. One cost
        // fills cost1 from CostInfo[0]. Two or more fill costCoin and costFood from the first two
        // entries.
        if (card.CostInfo != null)
        {
            
            UnityUtils.GetGameObjectByName(this.FrontFace, "btn/cost/cost1").SetActive(card.CostInfo.Length == 1);
            UnityUtils.GetGameObjectByName(this.FrontFace, "btn/cost/costs").SetActive((card.CostInfo.Length > 1));
            if (card.CostInfo.Length == 1)
            {
                UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "btn/cost/cost1/iconHolder/currencyIcon").spriteName = card.CostInfo[0].iconName;
            }
            else if (card.CostInfo.Length > 1)
            {
                UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "btn/cost/costs/costCoin/iconHolder/currencyIcon").spriteName = card.CostInfo[0].iconName;
                UnityUtils.GetComponentByName<UISprite>(this.FrontFace, "btn/cost/costs/costFood/iconHolder/currencyIcon").spriteName = card.CostInfo[1].iconName;
            }
        }

        // The stars follow the unit level: level 2 shows star1 and star2 and hides star3, and
        // level 0 hides all three.
        UnityUtils.GetGameObjectByName(this.FrontFace, "window/starsGrid/star1").SetActive(card.UnitLevel >= 1);
        UnityUtils.GetGameObjectByName(this.FrontFace, "window/starsGrid/star2").SetActive(card.UnitLevel >= 2);
        UnityUtils.GetGameObjectByName(this.FrontFace, "window/starsGrid/star3").SetActive(card.UnitLevel >= 3);
        
        UnityUtils.GetGameObjectByName(this.FrontFace, "btn/cost").SetActive(card.CostInfo != null && card.CostInfo.Length > 0);
        // Runs on every Refresh. SetupCharView discards the previous portrait and boss before
        // building new ones.
        SetupCharView(card.MissionView.ViewType, card.UnitType,card.PortraitPrefab, card.PortraitAnimator);
        if (card.Missiontype == MissionUpgradeCard.MissionType.Unit || card.Missiontype == MissionUpgradeCard.MissionType.UnitUpgrade)
        {
            SetupStats(card);
        }
        
        RefreshLocalization();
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

    private void SetupStats(MissionUpgradeCard card)
    {
        this.statsHolder = UnityUtils.GetGameObjectByName(this.FrontFace, "StatsBar");
        if (this.statsHolder != null)
        {
            // Clears the bars from an earlier Refresh so they are not duplicated.
            UnityUtils.DestroyChildren(statsHolder.transform);
            string damageString;
            
            // Uses absolute values, so a negative range still reads as positive. MinDamage -10 and
            // MaxDamage -25 give "10-25", which is shown below as Healing.
            damageString = Mathf.Abs(card.MinDamage) + "-" + Mathf.Abs(card.MaxDamage);
            // Ships show damage, health, cannons and speed. Spells get no bars at all. Other units
            // show damage or healing, plus health, defense, magic defense and critical chance.
            if (card.UnitType == "combatUnitShip")
            {
                AddStatBar("Damage", "shipDamageIcon", damageString.ToString());
                
                
                AddStatBar("Health", "healthIcon", card.HP.ToString());
                AddStatBar("Cannons", "cannonsIcon", card.Cannons.ToString());
                AddStatBar("Speed", "speedIcon", card.Speed.ToString());
            }
            else if (card.UnitType != "spell")
            {
                // A negative MinDamage gets the Healing label and the heal icon instead of Damage.
                if(card.MinDamage<0)
                {
                    AddStatBar("Healing", "healIcon", damageString.ToString());
                    
                    
                }else
                {
                    AddStatBar("Damage", "damageIcon", damageString.ToString());                    
                    
                }
                
                AddStatBar("Health", "healthIcon", card.HP.ToString());
                AddStatBar("Defense", "defenseIcon", card.DamageReduction.ToString());
                AddStatBar("MagicDefense", "magicalDefenseIcon", card.MagicResistance.ToString());
                // Critical chance shows as, for example, "15%", or as "-" when it is zero or
                // below.
                AddStatBar("CriticalHit", "criticalHitIcon", card.CriticalChance > 0 ? card.CriticalChance.ToString() + "%" : "-");
            }

            // Asks the UIGrid to lay out the new bars.
            this.statsHolder.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    private void AddStatBar(string statName, string iconName, string value)
    {
        GameObject statBarGO = GameObject.Instantiate(AssetsManager.Load<GameObject>("Popups/Combat/MissionStatsBarItem"));
        statBarGO.GetComponent<UnitStatBarView>().SetupStatView(statName, iconName, value);

        // Setting parent keeps the world placement, so local position and scale are reset
        // afterwards to place the bar at the parent's origin with unit scale.
        statBarGO.transform.parent = this.statsHolder.transform;
        statBarGO.transform.localPosition = Vector3.zero;
        statBarGO.transform.localScale = Vector3.one;
    }

    private void SetupCharView(MissionViewDefinition.MissionViewType missionType, string unitType, string prefabPath, string animatorPath)
    {
        charTexture = UnityUtils.GetComponentByName<UITexture>(this.FrontFace, "window/charTexture");
        // Removes the previous boss object and portrait, so each Refresh ends with a single
        // portrait.
        if (this.bossGO != null)
        {
            GameObject.Destroy(this.bossGO);
            this.bossGO = null;
        }
        if (this.charPortrait != null)
        {
            this.charPortrait.Remove(true);
        }
        charPortrait = this.CreateViewPortrait(prefabPath, animatorPath, charTexture);
        animation = "CardIntro";
        UISprite missionSprite = UnityUtils.GetComponentByName<UISprite>(FrontFace, "window/plot");
        // levelUp shows the plot sprite except for ships and spells. castle hides it and builds
        // the boss. Other view types leave the sprite as it was.
        switch (missionType)
        {
            case MissionViewDefinition.MissionViewType.levelUp:
                if (unitType == "combatUnitShip" || unitType == "spell")
                {
                    missionSprite.gameObject.SetActive(false);
                }
                else
                {
                    missionSprite.gameObject.SetActive(true);
                }
                break;
            case MissionViewDefinition.MissionViewType.castle:
                missionSprite.gameObject.SetActive(false);
                // Must come after CreateViewPortrait, because the boss is attached inside
                // charPortrait's actor.
                CreateBossView();
                break;
        }
    }

    private void CreateBossView()
    {
        var viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
        var card = this.Card as MissionUpgradeCard;
        // The boss prefab is resolved from the card's unit code, with unitLevel fixed at "1".
        var view = viewSettings.GetViewDefinition(card.UnitCode);


        string prefabPath = view.Type.Path + view.Prefab;

        var originalPath = prefabPath;

        var parameters=new Dictionary<string,string>();
        parameters.Add("unitLevel","1");

        prefabPath=NameResolver.Resolve(originalPath,parameters);


        var portrait = view.PortraitAnimator;
        bossGO = GetActorView(prefabPath, portrait).gameObject;
        bossGO.SetLayerRecursively("CharPortrait");

        // Get boss holder
        var bossHolderGO = UnityUtils.GetGameObjectByName(
            this.charPortrait.ActorView.gameObject,"Holders/" + view.Name);

        if (bossHolderGO == null)
        {
            Debug.LogError("Holder not found for boss " + view.Name);
        }

        UnityUtils.AttachToParent(
            bossGO.transform, bossHolderGO.transform);
        // Resets the rotation so the boss takes on the holder's orientation.
        bossGO.transform.localRotation = Quaternion.identity;
    }
    
    /// <summary>
    /// Builds an actor from the prefab with the given animator swapped in. An
    /// AnimationEventController is added to the first child Animator, if there is one.
    /// </summary>
    private ActorViewController GetActorView(string prefabPath, string animatorPath)
    {
        GameObject pathGO = GameObject.Instantiate(AssetsManager.Load<GameObject>(prefabPath));
        var itemViewFactory=Context.Instance.GetObject<ItemViewFactory>("itemViewFactory");
        itemViewFactory.ReplaceAnimator(pathGO, animatorPath);
        
        ActorViewController actorView = pathGO.GetComponent<ActorViewController>();

        var animator = pathGO.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.gameObject.AddComponent<AnimationEventController>();
        }
        return actorView;
    }

    public void OnFight()
    {
        // The first press applies the card. Later presses before the next Refresh only close it.
        if(!this.fightPressed)
        {
            fightPressed=true;
            this.Apply();
        }
        
        this.Close();
    }

    public override void SetFocus(bool active)
    {
        base.SetFocus(active);

        // Starts the replay loop only once. Hide clears the flag so a later focus can start it
        // again.
        if (!this.animating)
        {
            StartCoroutine("ReplayPortraitAnimation");
            animating = true;
        }
    }

    public override void Release()
    {
        base.Release();


        if (this.charPortrait != null)
        {
            this.charPortrait.Remove(true);
            this.charPortrait = null;
        }
        if (this.charTexture != null)
        {
            this.charTexture.mainTexture = null;
        }
        if (this.bossGO != null)
        {
            GameObject.Destroy(this.bossGO);
            this.bossGO = null;
        }
        // Ends the replay loop.
        StopAllCoroutines();
    }

    /// <summary>
    /// Repeats by restarting itself. The delay is read on each cycle, so a value set by a later
    /// Refresh applies from the next cycle.
    /// </summary>
    IEnumerator ReplayPortraitAnimation()
    {
        PlayPortraitAnimation();
        yield return new WaitForSeconds(this.secsBetweenAnimations);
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
        // Cleared so that the next SetFocus starts the replay loop again.
        this.animating = false;
    }

    private void PlayPortraitAnimation()
    {
        // Skips when there is no portrait or its actor has no animator.
        if (this.charPortrait != null && this.charPortrait.ActorView.Animator != null)
        {
            this.charPortrait.ActorView.PlayAnimation(this.animation,0.1f);
        }
    }

    protected override void Removing()
    {
        base.Removing();

        // Removes the portrait and stops the replay loop when the view is removed.
        if (this.charPortrait != null)
        {
            this.charPortrait.Remove(true);
            this.charPortrait = null;
        }
        StopAllCoroutines();
    }

    /// <summary>
    /// Calls OnClose with the card when a handler is set.
    /// </summary>
    public void Close()
    {
        if (this.OnClose != null)
        {
            this.OnClose(this.Card);
        }
    }
}
