using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Game.Combat;
using UnityEngine;

/// <summary>
/// The HUD's panel of the combat's rules: the rule in play, and in a combat of several waves the
/// wave the user is at. The rule is shown while the user deploys, the waves while he fights.
/// </summary>
public class CombatHUDRulesInfo : Actor
{
    public GameObject RuleContainer;
    public GameObject WavesContainer;
    public LocaleFiller Locale;

    private CombatManager combatManager;
    private readonly Dictionary<string, object> replaceObj = new Dictionary<string, object>();
    private int maxWaves;

    public override bool RequiresContext
    {
        get { return false; }
    }

    protected override void Init()
    {
        base.Init();
        combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
    }

    public void ResetForNewCombat()
    {
        maxWaves = 0;
        replaceObj.Clear();
        RuleContainer.SetActive(false);
        WavesContainer.SetActive(false);
    }

    public void SetRuleInfo(string ruleId)
    {
        replaceObj["rule"] = ruleId;
        Refresh();
        // The rule comes once the combat deploys: its container shows now.
        UpdateRulesState();
    }

    public void SetMaxWaves(int waves)
    {
        maxWaves = waves;
        replaceObj["maxWaves"] = waves;
        Refresh();
    }

    /// <summary>
    /// The wave by its index, the first being 0.
    /// </summary>
    public void SetNewWave(int wave)
    {
        replaceObj["wave"] = wave + 1;
        Refresh();
    }

    public void UpdateRulesState()
    {
        bool deploying = combatManager.State == CombatState.Deploying;
        RuleContainer.SetActive(deploying && replaceObj.ContainsKey("rule"));
        WavesContainer.SetActive(!deploying && maxWaves > 1);
    }

    private void Refresh()
    {
        Locale.Refresh(replaceObj);
    }
}
