/*
 * Builds the attack-choice UI for one unit. UpdateAttacks clears the containers and creates an
 * AttackSelectorItem for each attack info of the attacker. It orders them so a base attack comes
 * first and the rest follow by unlock level, then parents item i under container i, so there must
 * be at least as many containers as attacks. Item callbacks come back here: choosing an attack
 * tells the attacker and refreshes every item, and holding an info button shows a skill tooltip
 * through the combat HUD, but only for non-base attacks.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Units;
using Calnorex.Game.UI.Parts.Cards.Decorators;

public class AttackSelector : Actor
{
    public Transform[] AttackContainers;

    private CombatManager combatManager;
    private PopupManager popupManager;

    private List<AttackSelectorItem> attackItems;

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }
    
    /// <summary>
    /// Looks up the combat and popup managers by name in the shared context; the info-button
    /// callbacks need combatManager set here first.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        combatManager = Context.Instance.GetObject<CombatManager>("combatManager");
        popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
    }

    public void Clear()
    {
        // Starts a fresh list, so callbacks stop refreshing items from the previous attacker
        // before their objects are destroyed below.
        attackItems = new List<AttackSelectorItem>();
        foreach (var attackContainer in AttackContainers)
        {
            attackContainer.DestroyChildren();
        }
    }
    
    public void UpdateAttacks(Unit attacker)
    {
        Clear();
        var attackInfos = UnitAttackInfo.GetAttackInfos(attacker);
        foreach (UnitAttackInfo info in attackInfos.Values) 
        {
            AttackSelectorItem attackItem = AttackSelectorItem.Create(this, attacker, info);
            attackItems.Add(attackItem);
        }

        // Ordering example: a base attack sorts first, then non-base attacks with unlock levels 5
        // and 3 compare as 5 − 3 = 2, so the level-3 attack goes before the level-5 one.
        attackItems.Sort(ItemsSorter);
        
        for (int i = 0; i < attackItems.Count; i++)
        {
            AttackSelectorItem attackItem = attackItems[i];
            // Container i receives the i-th sorted item, so each container's position in
            // AttackContainers fixes the on-screen slot for that rank.
            attackItem.transform.AttachToParent(AttackContainers[i]);
        }
    }
    
    public int ItemsSorter(AttackSelectorItem itemA, AttackSelectorItem itemB)
    {
        if (itemA.Info.Definition.IsBase)
        {
            return -1;
        } 
        else if (itemB.Info.Definition.IsBase)
        {
            return 1;
        }
        else
        {
            return itemA.Info.UnlockLevel - itemB.Info.UnlockLevel;
        }
    }

    public void AttackItemSelected(AttackSelectorItem selectedItem)
    {
        // The attacker changes first, so that every item's UpdateState reads the newly selected
        // attack.
        selectedItem.Attacker.SelectAttack(selectedItem.Info.Attack);
        foreach (AttackSelectorItem attackItem in attackItems)
        {
            attackItem.UpdateState();
        }
    }

    public void AttackItemInfoPressed(AttackSelectorItem selectedItem)
    {
        if (!selectedItem.Info.Definition.IsBase)
        {
            combatManager.HUDController.ShowSkillInfoTooltip(selectedItem.Attacker.Definition.Code, selectedItem.Info.Definition);
        }
    }
    
    public void AttackItemInfoUnpressed()
    {
        combatManager.HUDController.HideSkillInfoTooltip();
    }
}
