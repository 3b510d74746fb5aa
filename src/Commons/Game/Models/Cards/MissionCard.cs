/*
 * Builds the data for a 2D mission card. The static factories fill a card with the mission, its
 * view definition from MapViewSettings, the cost, the missing cost, the rewards and a background
 * image name, and each factory adds reward details for its kind of mission. GetLocReplaceObject
 * then turns the card into a dictionary of placeholder values for localized text, showing each
 * cost in a reddish color when an item with the same name appears in MissingCost. Reading the rule
 * id from the mission's combat constraint also rewrites Waves, so building the dictionary updates
 * that field.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Settings.Maps;
using UnityEngine;

namespace Commons.Game.Models.Cards
{
    public class MissionCard : ICard
    {
        /// <summary>
        /// Overwritten with Mission.CombatConstraint.WavesCount each time GetLocReplaceObject runs;
        /// on a fresh card it is 0.
        /// </summary>
        public int Waves;

        /// <summary>
        /// Cards of this type carry no icon; both icon properties return null.
        /// </summary>
        public string IconName
        {
            get { return null; }
        }

        public string IconAtlas
        {
            get { return null; }
        }

        public ItemInfo[] CostInfo { get; protected set; }
        public List<ItemInfo> MissingCost { get; protected set; }

        public string Id
        {
            // Mission must be set, as every factory does through Create, before Id is read.
            get { return Mission.Code.ToString(); }
        }

        public MissionDefinition Mission { get; protected set; }
        public MissionViewDefinition MissionView { get; protected set; }
        public List<ItemInfo> Rewards { get; protected set; }

        public string RewardIcon { get; protected set; }
        public string BackgroundImgname { get; protected set; }
        public string RewardName { get; protected set; }
        public string MissionTypeId { get; protected set; }
        public string MissionName { get; protected set; }
        public string SpellName { get; protected set; }
        public int RewardQuantity { get; protected set; }

        public virtual Dictionary<string, object> GetLocReplaceObject()
        {
            var props = new Dictionary<string, object>();
            // Only the first two costs become placeholders. A null or empty array adds no cost
            // keys, and entries past the second are not read.
            if (CostInfo != null && CostInfo.Length > 0)
            {
                props["Cost1"] = CostInfo[0].quantity;
                props["color1"] = GetCostColor(CostInfo[0]);

                if (CostInfo.Length > 1)
                {
                    props["Cost2"] = CostInfo[1].quantity;
                    props["color2"] = GetCostColor(CostInfo[1]);
                }
            }
            props["ButtonId"] = "Fight";
            props["missionName"] = MissionName;
            props["Amount"] = RewardQuantity;
            props["Duration"] = 1;
            // Must stay before maxWaves: GetMissionRuleId writes Waves, so swapping these lines
            // would send the previous wave count as maxWaves.
            props["RuleId"] = GetMissionRuleId();
            props["maxWaves"] = Waves;
            // An empty string when the constraint sets no slot limit.
            props["UnitCount"] = GetMissionUnitCountConstrain();
            props["UnitName"] = RewardName;
            props["missionType"] = MissionTypeId;
            props["SpellName"] = SpellName;
            return props;
        }

        /// <summary>
        /// Uses name both as the raw MissionName and to look up the localized SpellName: a name
        /// "Fireball" reads the key "Text.Items.Fireball.Name".
        /// </summary>
        public static MissionCard CreateSpellCard(MissionDefinition mission, int unitCode, int unitLevel, string name, string iconName, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards) 
        {
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "spellImg", name, "Unit");
            card.RewardIcon = iconName;

            var i18n = Context.Instance.GetObject<I18n>("i18n");
            card.SpellName = i18n["Text.Items." + name + ".Name"];
            return card;
        }

        public static MissionCard CreateResourceCard(MissionDefinition mission, ItemInfo rewardInfo, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            // A null rewardInfo still produces a card, with MissionName set to the literal text
            // "null" and no reward name, icon or quantity.
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "resourcesImg", rewardInfo == null ? "null" : rewardInfo.name, "Resource");
            if (rewardInfo != null)
            {
                card.RewardName = rewardInfo.name;
                card.RewardIcon = rewardInfo.iconName;
                card.RewardQuantity = rewardInfo.quantity;
            }
            return card;
        }

        public static MissionCard CreateRewardCard(MissionDefinition mission, ItemInfo rewardInfo, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            // Same as CreateResourceCard apart from the background and RewardName, which here is
            // the localized item name rather than the raw one.
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "dragonImg", rewardInfo == null ? "null" : rewardInfo.name, "Resource");
            if (rewardInfo != null)
            {
                var i18n = Context.Instance.GetObject<I18n>("i18n");
                card.RewardName = i18n["Text.Items." + rewardInfo.name + ".Name"];
                card.RewardIcon = rewardInfo.iconName;
                card.RewardQuantity = rewardInfo.quantity;
            }
            return card;
        }

        public static MissionCard CreateTowerCard(MissionDefinition mission, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            // Tower and ship cards set no reward fields, so RewardName stays null and
            // RewardQuantity stays 0.
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "turretAttackImg", "Tower", "Territory");
            return card;
        }

        public static MissionCard CreateCampCard(MissionDefinition mission, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "campImg", "Camp", "Territory");
            // rewards must be non-null; an empty list gives 0, otherwise the first reward's
            // quantity is used and the rest are not counted.
            card.RewardQuantity = rewards.Count <= 0 ? 0 : rewards[0].quantity;
            return card;
        }
        
        public static MissionCard CreateShipCard(MissionDefinition mission, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards)
        {
            MissionCard card = Create(mission, costInfo, missingCost, rewards, "shipImg", "Route", "Territory");
            return card;
        }

        /// <summary>
        /// Shared by every factory. The mission must be non-null, because its Code selects the view
        /// definition and later feeds Id.
        /// </summary>
        public static MissionCard Create(MissionDefinition mission, ItemInfo[] costInfo, List<ItemInfo> missingCost, List<ItemInfo> rewards, string backImgName, string missionName, string missionType)
        {
            var card = new MissionCard();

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

        /// <summary>
        /// Returns null for a null or empty template; otherwise passes it to NameResolver.Resolve
        /// with a single unitLevel attribute, so level 3 supplies "3".
        /// </summary>
        protected static string GetComposedData(string data, int unitLevel)
        {
            if (string.IsNullOrEmpty(data))
                return null;

            string composedData = data;
            var attributes = new Dictionary<string, string> { { "unitLevel", unitLevel.ToString() } };
            string aux = NameResolver.Resolve(composedData, attributes);
            return aux;
        }

        /// <summary>
        /// Returns the combat constraint's rule id and, as a side effect, stores its WavesCount in
        /// Waves.
        /// </summary>
        private string GetMissionRuleId()
        {
            Waves = Mission.CombatConstraint.WavesCount;
            return Mission.CombatConstraint.GetRuleId();
        }

        /// <summary>
        /// Returns MaxSlots as text, or an empty string when it is null.
        /// </summary>
        private string GetMissionUnitCountConstrain()
        {
            if (Mission.CombatConstraint.MaxSlots != null)
                return Mission.CombatConstraint.MaxSlots.ToString();
            else
                return string.Empty;
        }

        /// <summary>
        /// A cost counts as missing when any MissingCost entry has the same name. Missing costs get
        /// the hex of color (255, 141, 141, 255) and all others white; a null MissingCost makes
        /// every cost white.
        /// </summary>
        private string GetCostColor(ItemInfo cost)
        {
            var isMissing = false;
            if (MissingCost == null)
                return ColorUtils.ColorToHex(Color.white);

            foreach (var item in MissingCost)
            {
                if (cost.name == item.name)
                    isMissing = true;
            }
            
            return isMissing ? ColorUtils.ColorToHex(ColorUtils.Create(255, 141, 141, 255)) : ColorUtils.ColorToHex(Color.white);
        }

        /// <summary>
        /// Overridable prefab path for the card's view; this class uses the 2D mission card.
        /// </summary>
        public virtual string ViewPrefab
        {
            get { return "Popups/Combat/Mission2DCard"; }
        }
    }
}
