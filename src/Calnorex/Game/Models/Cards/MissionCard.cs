/*
 * Builds the data object behind a 2D mission popup card and turns it into replacement values for
 * localized text. Each static builder calls Create. Create copies the mission, costs, missing
 * costs and rewards onto a new card, looks up the mission's view definition in MapViewSettings,
 * and fixes a background image, mission name and type. Some builders then add reward or spell
 * details. GetLocReplaceObject later reads those properties and the mission's combat constraint,
 * and colours each cost by checking it against MissingCost. Most properties have protected
 * setters, so outside code fills a card only through the builders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Settings.Units;
using Calnorex.Commons.Facades.Items;

namespace Calnorex.Game.Models.Cards
{
    public class MissionCard : ICard
    {
        public MissionCard() { }

        #region Properties

        /// <summary>
        /// Reads Mission, so it only works on cards that went through Create; a card from the bare
        /// constructor has Mission null.
        /// </summary>
        public string Id
        {
            get
            {
                return Mission.Code.ToString();
            }
        }

        public string IconName
        {
            get { return null; }
        }

        public string IconAtlas
        {
            get { return null; }
        }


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

        public string RewardIcon
        {
            get;
            protected set;
        }

        public string BackgroundImgname
        {
            get;
            protected set;
        }

        public string RewardName
        {
            get;
            protected set;
        }

        public string MissionTypeId
        {
            get;
            protected set;
        }

        public string MissionName
        {
            get;
            protected set;
        }

        public string SpellName
        {
            get;
            protected set;
        }

        public int RewardQuantity
        {
            get;
            protected set;
        }

        /// <summary>
        /// Public field that GetMissionRuleId overwrites with the constraint's wave count each time
        /// GetLocReplaceObject runs.
        /// </summary>
        public int Waves;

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

        public List<ItemInfo> Rewards
        {
            get;
            protected set;
        }

        #endregion

        #region ICard implementation

        /// <summary>
        /// Keys here are the placeholders the localized card text can use. Only the first two
        /// CostInfo entries become Cost1/color1 and Cost2/color2, so a third cost is not exposed.
        /// With null or empty CostInfo, neither pair is set.
        /// </summary>
        public virtual Dictionary<string, object> GetLocReplaceObject()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            if (CostInfo != null && CostInfo.Length > 0)
            {
                dict["Cost1"] = CostInfo[0].quantity;
                dict["color1"] = GetCostColor(CostInfo[0]);
                if (CostInfo.Length > 1)
                {
                    dict["Cost2"] = CostInfo[1].quantity;
                    dict["color2"] = GetCostColor(CostInfo[1]);
                }
            }

            dict["ButtonId"] = "Fight";
            dict["missionName"] = MissionName;
            dict["Amount"] = RewardQuantity;
            dict["Duration"] = 1;
            // GetMissionRuleId also copies WavesCount into Waves, so this line must stay before
            // maxWaves. Swapping them would report the previous call's value, or 0 on the first
            // call.
            dict["RuleId"] = GetMissionRuleId();
            dict["maxWaves"] = Waves;
            dict["UnitCount"] = GetMissionUnitCountConstrain();
            dict["UnitName"] = RewardName;
            dict["missionType"] = MissionTypeId;
            dict["SpellName"] = SpellName;

            return dict;
        }

        public virtual string ViewPrefab
        {
            get { return "Popups/Combat/Mission2DCard"; }
        }

        #endregion

        #region Static Builder methods

        /// <summary>
        /// The mission name is the raw item name, and SpellName is the localized name from the
        /// Text.Items.&lt;name&gt;.Name key; for example, name Fireball gives key
        /// Text.Items.Fireball.Name. RewardQuantity stays 0.
        /// </summary>
        public static MissionCard CreateSpellCard(MissionDefinition mission,
                                           int unitCode,
                                           int unitLevel,
                                           string name,
                                           string iconName,
                                           ItemInfo[] costInfo,
                                           List<ItemInfo> missingCost,
                                           List<ItemInfo> rewards)
        {
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "spellImg", name, "Unit");
            card.RewardIcon = iconName;
            card.SpellName = Context.Instance.GetObject<I18n>("i18n")["Text.Items." + name + ".Name"];

            return card;
        }

        /// <summary>
        /// A null rewardInfo still gives a card, with the literal text "null" as mission name and
        /// reward name, icon and quantity left at their defaults. RewardName is the raw item name
        /// here, unlike in CreateRewardCard.
        /// </summary>
        public static MissionCard CreateResourceCard(MissionDefinition mission, ItemInfo rewardInfo,
                                                     ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            string name = rewardInfo == null ? "null" : rewardInfo.name;
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "resourcesImg", name, "Resource");
            if (rewardInfo != null)
            {
                card.RewardName = rewardInfo.name;
                card.RewardIcon = rewardInfo.iconName;
                card.RewardQuantity = rewardInfo.quantity;
            }

            return card;
        }

        /// <summary>
        /// Same as CreateResourceCard except for the background image, and RewardName is localized
        /// through the Text.Items.&lt;name&gt;.Name key.
        /// </summary>
        public static MissionCard CreateRewardCard(MissionDefinition mission, ItemInfo rewardInfo,
                                             ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            string name = rewardInfo == null ? "null" : rewardInfo.name;
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "dragonImg", name, "Resource");
            if (rewardInfo != null)
            {
                card.RewardName = Context.Instance.GetObject<I18n>("i18n")["Text.Items." + rewardInfo.name + ".Name"];
                card.RewardIcon = rewardInfo.iconName;
                card.RewardQuantity = rewardInfo.quantity;
            }

            return card;
        }

        /// <summary>
        /// Territory cards carry no reward name or icon; tower, camp and ship differ only in
        /// background and fixed mission name, plus the camp's quantity.
        /// </summary>
        public static MissionCard CreateTowerCard(MissionDefinition mission, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            return Create(mission, costInfo, missingCost, rewards, "turretAttackImg", "Tower", "Territory");
        }

        public static MissionCard CreateCampCard(MissionDefinition mission, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "campImg", "Camp", "Territory");
            // rewards must be non-null here; an empty list gives quantity 0, otherwise the first
            // reward's quantity is shown.
            card.RewardQuantity = rewards.Count <= 0 ? 0 : rewards[0].quantity;
            return card;
        }

        public static MissionCard CreateShipCard(MissionDefinition mission, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            return Create(mission, costInfo, missingCost, rewards, "shipImg", "Route", "Territory");
        }

        /// <summary>
        /// Shared base for the builders. mission must be non-null because its Code keys the view
        /// lookup; the array and lists are stored as the given references.
        /// </summary>
        public static MissionCard Create(MissionDefinition mission, ItemInfo[] costInfo,
                                         List<ItemInfo> missingCost, List<ItemInfo> rewards, string backImgName, string missionName, string missionType)
        {
            MissionCard card = new MissionCard();

            MapViewSettings viewSettings = SettingsModel.Instance.GetSettings<MapViewSettings>();

            card.MissionView = viewSettings.GetMissionViewDefinition(mission.Code);

            card.MissionTypeId = missionType;

            card.MissionName = missionName;

            card.CostInfo = costInfo;

            card.MissingCost = missingCost;

            card.Rewards = rewards;

            card.BackgroundImgname = backImgName;

            card.Mission = mission;

            return card;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Besides returning the rule id, stores WavesCount in Waves, which is how maxWaves gets
        /// its value.
        /// </summary>
        private string GetMissionRuleId()
        {
            Waves = Mission.CombatConstraint.WavesCount;
            return Mission.CombatConstraint.GetRuleId();
        }

        /// <summary>
        /// MaxSlots is compared with null, so when the mission sets no slot limit, UnitCount
        /// becomes an empty string instead of a number.
        /// </summary>
        private string GetMissionUnitCountConstrain()
        {
            if (Mission.CombatConstraint.MaxSlots != null)
            {
                return Mission.CombatConstraint.MaxSlots.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns white when MissingCost is null or has no entry named like cost. Any name match
        /// gives the light red 255,141,141 instead, both as hex strings.
        /// </summary>
        private string GetCostColor(ItemInfo cost)
        {
            bool isMissingCost = false;
            if (MissingCost == null)
            {
                return ColorUtils.ColorToHex(Color.white);
            }
            else
            {
                foreach (ItemInfo item in MissingCost)
                {
                    if (cost.name == item.name)
                    {
                        isMissingCost = true;
                    }
                }
            }
            return isMissingCost ? ColorUtils.ColorToHex(ColorUtils.Create(255, 141, 141)) : ColorUtils.ColorToHex(Color.white);
        }

        #endregion
    }
}
