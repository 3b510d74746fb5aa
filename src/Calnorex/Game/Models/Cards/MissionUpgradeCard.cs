/*
 * Builds the data behind a 3D mission popup card that shows a unit, ship or castle portrait with
 * its stats. CreateLevelUpCard looks up the item's view definition and fills stats from either a
 * UnitDefinition, through a temporary Unit, or a ShipViewDefinition. It then composes the portrait
 * prefab and animator paths for the given level on the blue team. CreateCastleCard does the same
 * lookups without stats and with a level-1 portrait. GetLocReplaceObject turns costs, the
 * mission's combat constraint and the unit names into localization replacement values, colouring
 * costs found in MissingCost the same way MissionCard does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Maps;

namespace Calnorex.Game.Models.Cards
{
    public class MissionUpgradeCard : ICard
    {
        public MissionUpgradeCard() { }

        #region ICard Properties

        /// <summary>
        /// Reads Mission, which both builders set; a card from the bare constructor has none.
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

        #endregion

        #region Properties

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

        public string UnitCategory
        {
            get;
            protected set;
        }

        public int HP
        {
            get;
            protected set;
        }

        public int MinDamage
        {
            get;
            protected set;
        }

        public int MaxDamage
        {
            get;
            protected set;
        }

        public int DamageReduction
        {
            get;
            protected set;
        }

        public int MagicResistance
        {
            get;
            protected set;
        }

        public int Cannons
        {
            get;
            protected set;
        }

        public int Speed
        {
            get;
            protected set;
        }

        public float CriticalChance
        {
            get;
            protected set;
        }

        public float EvasionChance
        {
            get;
            protected set;
        }

        public string skill1
        {
            get;
            protected set;
        }

        public string skill2
        {
            get;
            protected set;
        }

        public List<Equipment> Equipments
        {
            get;
            protected set;
        }

        public float SecsBetweenAnimations
        {
            get;
            protected set;
        }

        public ViewDefinition viewDef
        {
            get;
            protected set;
        }

        public string PortraitAnimator
        {
            get;
            protected set;
        }

        public string PortraitPrefab
        {
            get;
            protected set;
        }

        /// <summary>
        /// Public setter, unlike most properties here; CreateLevelUpCard checks it to choose the
        /// stat source.
        /// </summary>
        public UnitDefinition UnitDefinition
        {
            get;
            set;
        }

        public ShipViewDefinition ShipViewDefinition
        {
            get;
            set;
        }

        public int UnitLevel
        {
            get;
            protected set;
        }

        public string UnitType
        {
            get;
            protected set;
        }

        /// <summary>
        /// Rewritten by GetMissionRuleId on each GetLocReplaceObject call.
        /// </summary>
        public int Waves;

        /// <summary>
        /// Its member name, not its number, goes into the missionType key; for example, UnitUpgrade
        /// becomes the text "UnitUpgrade".
        /// </summary>
        public enum MissionType
        {
            Castle,
            Territory,
            Unit,
            UnitUpgrade
        }

        public MissionType Missiontype
        {
            get;
            protected set;
        }

        public string UnitName
        {
            get;
            protected set;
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

        #endregion

        #region ICard implementation

        /// <summary>
        /// Same cost handling as MissionCard: at most two costs, each coloured by GetCostColor.
        /// missionName gets the singular view name, while UnitNamePlural and UnitName both carry
        /// the localized plural.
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
            // Must run before maxWaves is read, since it sets Waves.
            dict["RuleId"] = GetMissionRuleId();
            dict["maxWaves"] = Waves;
            dict["UnitCount"] = GetMissionUnitCountConstrain();
            dict["missionName"] = UnitName;
            dict["UnitNamePlural"] = UnitNamePlural;
            dict["UnitName"] = UnitNamePlural;
            dict["missionType"] = Missiontype.ToString();
            

            return dict;
        }

        public virtual string ViewPrefab
        {
            get { return "Popups/Combat/Mission3DCard"; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// itemCode keys the ViewSettings lookup, and the result must be non-null because its name,
        /// type and paths are read below. When both definitions are given, UnitDefinition wins and
        /// the ship's stats are ignored.
        /// </summary>
        public static MissionUpgradeCard CreateLevelUpCard(MissionDefinition mission, int itemCode, int unitLevel,
                                                   ItemInfo[] costInfo, List<ItemInfo> missingCost, UnitDefinition unitDefinition, ShipViewDefinition shipViewDefinition, MissionType missionType)
        {
            MissionUpgradeCard card = new MissionUpgradeCard();

            ViewSettings ViewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();

            card.viewDef = ViewSettings.GetViewDefinition(itemCode);

            // Set before the stat calls below, since SetUnitDefinition and SetShipDefinition both
            // read UnitLevel.
            card.UnitLevel = unitLevel;

            card.Missiontype = missionType;

            card.CostInfo = costInfo;

            card.MissingCost = missingCost;

            card.UnitDefinition = unitDefinition;

            card.ShipViewDefinition = shipViewDefinition;

            // Six seconds here, against 14 for castle cards.
            card.SecsBetweenAnimations = 6F;

            if (card.UnitDefinition != null)
            {
                card.SetUnitDefinition(card.UnitDefinition);
            }
            else if (card.ShipViewDefinition != null)
            {
                card.SetShipDefinition(card.ShipViewDefinition);
            }

            MapViewSettings viewSettings = SettingsModel.Instance.GetSettings<MapViewSettings>();

            card.MissionView = viewSettings.GetMissionViewDefinition(mission.Code);

            // Both portrait paths are composed for this level and Team.Blue, so the portrait
            // follows the unit's level.
            card.PortraitPrefab = UnitFacade.GetComposedData(card.viewDef.GetFullPrefabPath(), unitLevel, Team.Blue);

            card.PortraitAnimator = UnitFacade.GetComposedData(card.viewDef.PortraitAnimator, unitLevel, Team.Blue);

            card.Mission = mission;

            card.UnitName = card.viewDef.Name;

            card.UnitHolderName = card.viewDef.HolderName;

            I18n i18n = Context.Instance.GetObject<I18n>("i18n");

            // The plural comes from the Text.Items.<name>.Plural key; for example, view name
            // Archer gives Text.Items.Archer.Plural.
            card.UnitNamePlural = i18n["Text.Items." + card.viewDef.Name + ".Plural"];

            card.UnitType = card.viewDef.Type.Name;

            return card;
        }

        /// <summary>
        /// Leaves UnitLevel, UnitNamePlural, UnitType and every stat at their defaults, so
        /// GetLocReplaceObject passes null for both plural name keys.
        /// </summary>
        public static MissionUpgradeCard CreateCastleCard(MissionDefinition mission, int unitCode,
                                                  ItemInfo[] costInfo, List<ItemInfo> missingCost, MissionType missionType)
        {
            MissionUpgradeCard card = new MissionUpgradeCard();

            MapViewSettings viewSettings = SettingsModel.Instance.GetSettings<MapViewSettings>();

            card.MissionView = viewSettings.GetMissionViewDefinition(mission.Code);

            card.Missiontype = missionType;

            card.CostInfo = costInfo;

            card.MissingCost = missingCost;

            card.SecsBetweenAnimations = 14F;

            ViewSettings viewSettingsC = SettingsModel.Instance.GetSettings<ViewSettings>();

            ViewDefinition viewDefinition = viewSettingsC.GetViewDefinition(unitCode);
            string prefabPath = viewDefinition.GetFullPrefabPath();

            // Castle portraits are always composed at level 1 on the blue team.
            card.PortraitPrefab = UnitFacade.GetComposedData(prefabPath,
                                                             1,
                                                             Team.Blue);

            card.viewDef = viewDefinition;

            // The animator is the view's full animator path with Mission appended, not a
            // level-composed path as on level-up cards.
            card.PortraitAnimator = viewDefinition.GetFullAnimatorPath() + "Mission";

            card.Mission = mission;

            card.UnitName = viewDefinition.Name;

            card.UnitHolderName = viewDefinition.HolderName;

            card.UnitCode = unitCode;

            return card;
        }

        /// <summary>
        /// Builds a throwaway Unit at UnitLevel, with no team and empty customization, only to read
        /// its computed totals, so the card shows the figures the unit model produces. Equipments
        /// is passed as the card currently holds it. Speed is not set here, and Cannons is forced
        /// to 0. Null input leaves the card unchanged.
        /// </summary>
        public void SetUnitDefinition(UnitDefinition unitDefinition)
        {
            if (unitDefinition != null)
            {
                var unit = new Unit(unitDefinition,
                                 UnitLevel,
                                 UnitTeam.None,
                                 Equipments,
                                 CustomizationInfo.Empty());

                UnitCategory = unit.CategoryMod.Name;

                HP = unit.MaxHp;

                MinDamage = unit.TotalMinDamage;

                MaxDamage = unit.TotalMaxDamage;

                DamageReduction = unit.TotalDamageReduction;

                MagicResistance = unit.TotalMagicResistance;

                CriticalChance = unit.TotalCriticalChance;

                EvasionChance = unit.TotalEvasionChance;

                Cannons = 0;
            }
        }

        /// <summary>
        /// HP and speed come from GetUpgrade(), which takes no level, while damage comes from the
        /// level-based getters. Cannons is fixed at 6. The int cast truncates speed; for example,
        /// 3.7 becomes 3.
        /// </summary>
        public void SetShipDefinition(ShipViewDefinition shipDefinition)
        {
            if (shipDefinition != null)
            {
                HP = shipDefinition.GetUpgrade().Hp;

                MinDamage = shipDefinition.GetMinDamage(UnitLevel);

                MaxDamage = shipDefinition.GetMaxDamage(UnitLevel);

                Cannons = 6;

                Speed = (int)shipDefinition.GetUpgrade().LinearSpeed;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// As in MissionCard, sets Waves from the constraint as a side effect.
        /// </summary>
        private string GetMissionRuleId()
        {
            Waves = Mission.CombatConstraint.WavesCount;
            return Mission.CombatConstraint.GetRuleId();
        }

        /// <summary>
        /// Empty string when MaxSlots is null.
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
        /// White for a null MissingCost or no name match; light red 255,141,141 when any missing
        /// entry shares the cost's name.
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
