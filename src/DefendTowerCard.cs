/*
 * Builds a map card for a defend-tower mission through Create, from the mission, the enemy army,
 * the time left and the defend, missing and ambush costs. GetLocReplaceObject turns these into
 * localisation values: up to two defend costs with a colour each, up to two ambush costs, a rule
 * id taken from the mission's combat and enemy constraints, the wave count and a unit slot limit.
 * The rule lookup also stores the wave count in Waves before maxWaves is read.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Armies;
using Calnorex.Game.Models.Maps.Definitions;
using UnityEngine;

public class DefendTowerCard : ICard
{
    public Action<ICard> OnDefend;
    public Action<ICard> OnSkipBattle;

    /// <summary>
    /// Set by GetMissionRuleId from the mission's wave count, so it is up to date only after
    /// GetLocReplaceObject has run.
    /// </summary>
    public int Waves;

    public ItemInfo[] CostInfo
    {
        get;
        protected set;
    }

    public List<ItemInfo> MissingCost
    {
        get;
        protected set;
    }

    public ItemInfo[] AmbushCostInfo
    {
        get;
        protected set;
    }

    public EnemyArmy EnemyArmy
    {
        get;
        protected set;
    }

    public MissionDefinition Mission
    {
        get;
        protected set;
    }

    public MissionViewDefinition MissionView
    {
        get;
        protected set;
    }

    public float RemainingTime
    {
        get;
        set;
    }

    public virtual string ViewPrefab
    {
        get
        {
            return "Popups/Map/DefendTowerCard";
        }
    }

    public string IconName
    {
        get
        {
            return null;
        }
    }

    public string IconAtlas
    {
        get
        {
            return null;
        }
    }

    public string Id
    {
        get
        {
            // Needs Mission to be set, as Create does; the card gives no icon of its own.
            return Mission.Code.ToString();
        }
    }

    public virtual Dictionary<string, object> GetLocReplaceObject()
    {
        Dictionary<string, object> replaceObj = new Dictionary<string, object>();

        if (CostInfo != null)
        {
            if (CostInfo.Length > 0)
            {
                // Only the first two entries of each cost array are used; a null array or a
                // missing entry leaves its keys out.
                replaceObj["CostDefend1"] = CostInfo[0].quantity;
                replaceObj["defendColor1"] = GetCostColor(CostInfo[0]);
            }

            if (CostInfo.Length > 1)
            {
                replaceObj["CostDefend2"] = CostInfo[1].quantity;
                replaceObj["defendColor2"] = GetCostColor(CostInfo[1]);
            }
        }

        if (AmbushCostInfo != null)
        {
            if (AmbushCostInfo.Length > 0)
            {
                replaceObj["CostAmbush1"] = AmbushCostInfo[0].quantity;                
            }           
 
            if (AmbushCostInfo.Length > 1)
            {
                replaceObj["CostAmbush2"] = AmbushCostInfo[1].quantity;                
            }

        }

        replaceObj["ButtonId"] = "Fight";
        // GetMissionRuleId runs before "maxWaves" is read, because it is what sets Waves.
        replaceObj["RuleId"] = GetMissionRuleId();
        replaceObj["maxWaves"] = Waves;

        replaceObj["UnitCount"] = GetMissionUnitCountConstrain();

        return replaceObj;
    }

    public static DefendTowerCard Create(
            MissionDefinition mission,
            EnemyArmy enemyArmy,
            float remainingTime,
            ItemInfo[] defendCost,
            List<ItemInfo> missingCost,
            ItemInfo[] ambushCost)
    {
        DefendTowerCard card = new DefendTowerCard();
        card.CostInfo = defendCost;
        card.MissingCost = missingCost;
        card.AmbushCostInfo = ambushCost;
        card.Mission = mission;
        card.EnemyArmy = enemyArmy;
        card.RemainingTime = remainingTime;
        return card;
    }

    private string GetMissionRuleId()
    {
        Waves = Mission.CombatConstraint.WavesCount;
            
        // Checks run in order: a round limit comes before forbidden tags, which come before enemy
        // units on a wave above 0; with none of these the rule is "Free". Example: no round limit,
        // no forbidden tags and one unit constraint on wave 2 gives "Waves".
        if (Mission.CombatConstraint.MaxRounds != null)
        {
            return "Rounds";
        }
        else if (Mission.CombatConstraint.ForbiddenTags.Count > 0)
        {
            return "UnitTypeDisabled";
        }
        else
        {
            foreach (var v in Mission.EnemyConstraint.UnitsContraints)
            {
                if (v.Wave > 0)
                {
                    return "Waves";
                }
            }
        }
        return "Free";
    }
	
    private string GetMissionUnitCountConstrain()
    {
        // Empty string when there is no slot limit.
        if (Mission.CombatConstraint.MaxSlots != null)
        {
            return Mission.CombatConstraint.MaxSlots.ToString();
        }
        return string.Empty;
    }

    private string GetCostColor(ItemInfo cost)
    {
        // A cost is coloured when its item name appears in MissingCost; a null list or no match
        // gives the hex for white.
        bool found = false;
        if (MissingCost == null)
        {
            return ColorUtils.ColorToHex(Color.white);
        }

        foreach (ItemInfo itemMissing in MissingCost)
        {
            if (cost.name == itemMissing.name)
            {
                found = true;
            }
        }

        if (!found)
        {
            return ColorUtils.ColorToHex(Color.white);
        }

        // A missing item gets the hex of the colour built from (255, 141, 141).
        return ColorUtils.ColorToHex(ColorUtils.Create(255, 141, 141));
    }
}
