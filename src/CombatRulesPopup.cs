/*
 * Shows one rule description per rule container for a combat, then closes itself after a fixed
 * delay with a reverse animation. SetRules must run before Init, which hides every container,
 * fills localization values for as many rules as fit and refreshes the texts. Close plays the
 * backward animation before the base close, and AfterClose removes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Calnorex.Game.Combat.Rule;

public class CombatRulesPopup : GamePopup
{
    #region Controller

    private const float ANIM_SECS = 0.5F;

    #endregion

    #region Unity

    public Animator Animator;

    public List<Transform> RulesContainers;

    private List<CombatRule> rules;

    #endregion

    public CombatRulesPopup()
    {
        this.BlockScreen = true;
        this.CloseOnBackgroundClick = true;
        this.BlockScreenTask = "InvisibleScreenBlocker";
        this.blockerDepth = 1000;
    }

    #region Update process

    protected override void Init()
    {
        base.Init();
        this.HidesHUDEnabled = false;
        this.InitRules();
    }
    #endregion

    private void InitRules()
    {
        foreach (Transform rule in this.RulesContainers)
        {
            rule.gameObject.SetActive(false);
        }

        // Rule i fills key "ruleId" + (i + 1); with three rules and two containers, ruleId1 and
        // ruleId2 are set, and the third logs a warning and stops the loop. Keys from
        // DescReplaceObjs share one namespace, so a later rule overwrites an earlier rule's value
        // for the same key.
        for (int i = 0; i < this.rules.Count; i++)
        {
            if (i < this.RulesContainers.Count)
            {
                this.RulesContainers[i].gameObject.SetActive(true);
                CombatRule rule = this.rules[i];

                this.SetReplaceValue("ruleId" + (i + 1), rule.Description);
                foreach (string key in rule.DescReplaceObjs.Keys)
                {
                    this.SetReplaceValue(key, rule.DescReplaceObjs[key]);

                }
            }
            else
            {
                Debug.Log("CombatRulesPopup WARNING: This combat has more rules than popup can show. Max rules allowed in popup is " + this.RulesContainers.Count);
                break;
            }
        }

        RefreshLocalization();
    }

    public void SetRules(List<CombatRule> rules)
    {
        this.rules = rules;
    }

    protected override void AfterShow()
    {
        base.AfterShow();

        StartCoroutine(this.WaitToClose(2.0f));
    }

    private IEnumerator WaitToClose(float seconds)
    {
        // With the 2.0 s passed from AfterShow, this waits 2.5 s in all before closing.
        yield return new WaitForSeconds(seconds + 0.5F);
        this.Close();
    }

    public override void Close()
    {
        this.Animator.Play("CombatMessageBackwards");
        // base.Close is delayed by ANIM_SECS so the backward animation can play first.
        StartCoroutine(this.WaitAnimationEnd(ANIM_SECS));
    }

    private IEnumerator WaitAnimationEnd(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        base.Close();
    }

    protected override void AfterClose()
    {
        base.AfterClose();
        this.Remove();
    }
}
