/*
 * Builds the data for a 3D mission card showing a unit, a ship or a castle mission.
 * CreateLevelUpCard looks up the item's ViewDefinition, fills the combat stats either from a
 * UnitDefinition (through a Unit built at the card's level) or, when that is null, from a
 * ShipViewDefinition, and adds portrait and name data. CreateCastleCard uses a fixed camera prefab
 * and the given unit's view definition instead. GetLocReplaceObject turns the card into
 * placeholder values for localized text, colors each cost by whether its item name appears in
 * MissingCost, and rewrites Waves from the mission's combat constraint.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Views;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Settings.Units;
using UnityEngine;

namespace Commons.Game.Models.Cards
{
    public class MissionUpgradeCard : ICard
    {
        /// <summary>
        /// Chosen by the factory's caller and sent to localized text by name through the
        /// missionType key.
        /// </summary>
        public enum MissionType 
        { 
             Castle,
             Territory,
             Unit,
             UnitUpgrade
        }

        /// <summary>
        /// Filled by SetUnitDefinition with the lower-cased element text plus "Icon"; ship and
        /// castle cards leave them null.
        /// </summary>
        public string skill1ElementIcon;
        public string skill2ElementIcon;
        /// <summary>
        /// Overwritten with the constraint's WavesCount each time GetLocReplaceObject runs.
        /// </summary>
        public int Waves;

        public string IconName
        {
            get { return null; }
        }

        public string IconAtlas
        {
            get { return null; }
        }

        // Unit card
        public string UnitCategory { get; protected set; }
        /// <summary>
        /// The stat properties are filled by SetUnitDefinition or SetShipDefinition; a castle card
        /// calls neither and leaves them at their defaults.
        /// </summary>
        public int HP { get; protected set; }
        public int MinDamage { get; protected set; }
        public int MaxDamage { get; protected set; }
        public int DamageReduction { get; protected set; }
        public int MagicResistance { get; protected set; }
        public int Cannons { get; protected set; }
        public int Speed { get; protected set; }
        public float CriticalChance { get; protected set; }
        public string skill1 { get; protected set; }
        public string skill2 { get; protected set; }
        /// <summary>
        /// Passed as is to the Unit constructor in SetUnitDefinition.
        /// </summary>
        public List<Equipment> Equipments { get; protected set; }
        public AttackType AttackType { get; protected set; }
        /// <summary>
        /// 6 seconds for level-up cards and 14 for castle cards.
        /// </summary>
        public float SecsBetweenAnimations{ get; protected set; }
        public ViewDefinition viewDef { get; protected set; }
        public string PortraitAnimator { get; protected set; }
        public string PortraitPrefab { get; protected set; }

        public string Id
        {
            get { return Mission.Code.ToString(); }
        }

        public ItemInfo[] CostInfo { get; protected set; }
        public List<ItemInfo> MissingCost { get; protected set; }
        /// <summary>
        /// Public setters, but assigning these after creation does not recompute stats;
        /// SetUnitDefinition or SetShipDefinition has to be called again.
        /// </summary>
        public UnitDefinition UnitDefinition { get; set; }
        public ShipViewDefinition ShipViewDefinition { get; set; }
        public int UnitLevel { get; protected set; }
        public string UnitType { get; protected set; }
        public MissionType Missiontype { get; protected set; }

        public string UnitName 
        { 
            get; protected set;
        }
        public string UnitAnimatorName
        {
            get; protected set;
        }
        public string UnitHolderName
        {
            get;
            protected set;
        }
        public int UnitCode
        {
            get;
            protected set;
        }

        public string UnitNamePlural 
        { 
            get;
            protected set; 
        }

        public MissionDefinition Mission { get; protected set; }
        public MissionViewDefinition MissionView { get; protected set; }

        public virtual Dictionary<string, object> GetLocReplaceObject()
        {
            var props = new Dictionary<string, object>();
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
            // Must stay before maxWaves, since GetMissionRuleId writes Waves.
            props["RuleId"] = GetMissionRuleId();
            props["maxWaves"] = Waves;
            props["UnitCount"] = GetMissionUnitCountConstrain();
            // missionName carries the singular view name, while both UnitName and UnitNamePlural
            // carry the localized plural.
            props["missionName"] = UnitName;
            props["UnitNamePlural"] = UnitNamePlural;
            props["UnitName"] = UnitNamePlural;
            // The enum's name, so MissionType.UnitUpgrade gives "UnitUpgrade".
            props["missionType"] = Missiontype.ToString();
            return props;
        }

        public static MissionUpgradeCard CreateLevelUpCard(MissionDefinition mission, int itemCode, int unitLevel, ItemInfo[] costInfo, List<ItemInfo> missingCost, UnitDefinition unitDefinition, ShipViewDefinition shipViewDefinition, MissionType missionType)
        {
            var card = new MissionUpgradeCard();

            // itemCode selects the ViewDefinition that supplies the portrait, names and type; a
            // definition must exist, because its members are read further down.
            ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
            card.viewDef = viewSettings.GetViewDefinition(itemCode);
            // UnitLevel has to be set before the SetUnitDefinition or SetShipDefinition call
            // below, since both use it for level-dependent stats.
            card.UnitLevel = unitLevel;
            card.Missiontype = missionType;
            card.CostInfo = costInfo;
            card.MissingCost = missingCost;
            card.UnitDefinition = unitDefinition;
            card.ShipViewDefinition = shipViewDefinition;
            card.SecsBetweenAnimations = 6.0f;

            // The unit definition wins when both are given; with neither, the stat properties keep
            // their defaults.
            if (card.UnitDefinition != null)
            {
                card.SetUnitDefinition(card.UnitDefinition);
            }
            else if (card.ShipViewDefinition != null)
            {
                card.SetShipDefinition(card.ShipViewDefinition);
            }

            MapViewSettings missionViewSettings = SettingsModel.Instance.GetSettings<MapViewSettings>();
            card.MissionView = missionViewSettings.GetMissionViewDefinition(mission.Code);
            // The type's Path and the Prefab name are joined with no separator added, then
            // resolved with the unit level.
            card.PortraitPrefab = GetComposedData(card.viewDef.Type.Path + card.viewDef.Prefab, unitLevel);
            card.PortraitAnimator = card.viewDef.PortraitAnimator;

            card.Mission = mission;
            card.UnitName = card.viewDef.Name;
            card.UnitAnimatorName = card.viewDef.AnimatorName;
            card.UnitHolderName = card.viewDef.HolderName;
            var i18n = Context.Instance.GetObject<I18n>("i18n");
            // The plural name is the localized string under Text.Items.<view name>.Plural.
            card.UnitNamePlural = i18n["Text.Items." + card.viewDef.Name + ".Plural"];
            card.UnitType = card.viewDef.Type.Name;

            return card;
        }

        /// <summary>
        /// Unlike CreateLevelUpCard, this one sets no UnitLevel, UnitType or plural name and
        /// computes no stats; unitCode selects the view definition and is also stored as UnitCode.
        /// </summary>
        public static MissionUpgradeCard CreateCastleCard(MissionDefinition mission, int unitCode, ItemInfo[] costInfo, List<ItemInfo> missingCost, MissionType missionType)
        {
            var card = new MissionUpgradeCard();

            MapViewSettings viewSettings = SettingsModel.Instance.GetSettings<MapViewSettings>();
            card.MissionView = viewSettings.GetMissionViewDefinition(mission.Code);

            card.Missiontype = missionType;
            card.CostInfo = costInfo;
            card.MissingCost = missingCost;

            card.SecsBetweenAnimations = 14.0f;
            ViewSettings unitViewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
            ViewDefinition unitViewDef = unitViewSettings.GetViewDefinition(unitCode);

            // A fixed camera prefab replaces the resolved portrait path used by level-up cards.
            card.PortraitPrefab = "GamePrefabs/Buildings/MissionBossCamera";
            card.viewDef = unitViewDef;
            card.PortraitAnimator = card.viewDef.PortraitAnimator;

            card.Mission = mission;
            card.UnitName = unitViewDef.Name;
            card.UnitAnimatorName = unitViewDef.AnimatorName;
            card.UnitHolderName = unitViewDef.HolderName;
            // Only castle cards set UnitCode; level-up cards leave it 0.
            card.UnitCode = unitCode;

            return card;
        }

        /// <summary>
        /// Builds a Unit at the card's UnitLevel with UnitTeam.None and the card's Equipments, and
        /// copies its totals into the display stats. A null definition changes nothing.
        /// </summary>
        public void SetUnitDefinition(UnitDefinition unitDefinition)
        {
            if (unitDefinition != null)
            {
                var unitData = new Unit(unitDefinition, UnitLevel, UnitTeam.None, Equipments);

                UnitCategory = unitData.CategoryMod.Name;
                HP = unitData.MaxHp;
                MinDamage = unitData.TotalMinDamage;
                MaxDamage = unitData.TotalMaxDamage;
                DamageReduction = unitData.TotalDamageReduction;
                MagicResistance = unitData.TotalMagicResistance;
                CriticalChance = unitData.TotalCriticalChance;
                // An element whose text is Fire gives "fireIcon".
                skill1ElementIcon = unitDefinition.ViewDefinition.Skill1Element.ToString().ToLower() + "Icon";
                skill2ElementIcon = unitDefinition.ViewDefinition.Skill2Element.ToString().ToLower() + "Icon";
                AttackType = unitData.AttackType;
                // Units show no cannons; only ship cards set a count.
                Cannons = 0;
            }
        }

        /// <summary>
        /// Takes HP and speed from GetUpgrade(), damage from the level-dependent getters, and a
        /// fixed 6 cannons. A null definition changes nothing.
        /// </summary>
        public void SetShipDefinition(ShipViewDefinition shipDefinition)
        {
            if (shipDefinition != null)
            {
                HP = shipDefinition.GetUpgrade().Hp;
                MinDamage = shipDefinition.GetMinDamage(UnitLevel);
                MaxDamage = shipDefinition.GetMaxDamage(UnitLevel);
                Cannons = 6;
                // The cast truncates toward zero, so a speed of 3.9 is shown as 3.
                Speed = (int)shipDefinition.GetUpgrade().LinearSpeed;
            }
        }

        private string GetMissionRuleId()
        {
            Waves = Mission.CombatConstraint.WavesCount;
            return Mission.CombatConstraint.GetRuleId();
        }

        private string GetMissionUnitCountConstrain()
        {
            // Returns MaxSlots as text, or an empty string when it is null.
            if(Mission.CombatConstraint.MaxSlots != null)
                return Mission.CombatConstraint.MaxSlots.ToString();
            else
                return string.Empty;
        }
        
        /// <summary>
        /// Resolves the portrait path in CreateLevelUpCard; a null or empty template gives null.
        /// </summary>
        protected static string GetComposedData(string data, int unitLevel)
        {
            if (string.IsNullOrEmpty(data))
                return null;

            string composedData = data;
            var attributes = new Dictionary<string, string>{{"unitLevel", unitLevel.ToString()}};
            string aux = NameResolver.Resolve(composedData, attributes);
            return aux;
        }
        
        /// <summary>
        /// A cost shows in the color (255, 141, 141, 255) when any MissingCost entry has the same
        /// name, otherwise in white; a null MissingCost makes every cost white.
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
        /// Overridable prefab path; this class uses the 3D mission card.
        /// </summary>
        public virtual string ViewPrefab
        {
            get { return "Popups/Combat/Mission3DCard"; }
        }
    }
}
