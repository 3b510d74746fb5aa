/*
 * Card model for a combat unit: it builds a Unit stat object from the definition, level, equipment
 * and customization, and the card getters read damage, health, defenses and chances from it. One
 * constructor fetches the level, equipped runes and customization from the facades by unit code;
 * the other takes them from the caller. Team decides where equipment and rune slots come from: Red
 * units use the stats' equipment and a fixed three rune slots, other teams ask the facades by item
 * code. Nine sub-models are registered for the card parts.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.UI;
using Calnorex.Commons.Utils;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.Facades.Units;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Cards;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Units;
using Calnorex.Game.UI.Parts.Decorators;
using Calnorex.Game.UI.Parts.Cards.Decorator;
using Calnorex.Game.UI.Parts.Cards.Decorators;
using UnityEngine;
using Calnorex.Commons.Contexts;

namespace Calnorex.Game.UI.Parts.Cards
{
    public class UnitCardModel : StockableCardModel
    {
        private UnitDefinition unitDefinition;
        private UnitViewDefinition unitViewDefinition;
        /// <summary>
        /// Field initializers run before the base constructor, so these facades are already set
        /// when the constructor body uses them.
        /// </summary>
        protected UnitFacade UnitFacade = Context.Instance.GetObject<UnitFacade>("unitFacade");
        protected HeroFacade HeroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");
        private RunesFacade RunesFacade = Context.Instance.GetObject<RunesFacade>("runesFacade");
        /// <summary>
        /// Built once in InitInfo; every stat getter reads from it, so it reflects the level and
        /// equipment given at construction.
        /// </summary>
        private Unit unitStats;
        /// <summary>
        /// Only the first constructor sets it; the second leaves it false.
        /// </summary>
        private bool isRunesPopup;

        public UnitCardModel(UnitDefinition unitDefinition, ViewDefinition viewDefinition, Team unitTeam, ButtonType button, StockableCardMode viewMode, bool runesPopup = false, int buildingCode = 0)
            : base(unitDefinition.Code, viewDefinition, button, viewMode, buildingCode)
        {
            // Runes and customization are read by the unit's code, which the base constructor has
            // already stored in ItemCode.
            var equippedRunes = RunesFacade.GetEquippedRuneEquipments(ItemCode);
            var customization = UnitFacade.GetCustomizationInfo(ItemCode);
            this.isRunesPopup = runesPopup;
            // The level comes from the item facade, not from the caller.
            InitInfo(unitDefinition, viewDefinition, ItemFacade.GetUnitLevel(ItemCode), unitTeam, equippedRunes, customization);
        }

        public UnitCardModel(UnitDefinition unitDefinition, ViewDefinition viewDefinition, int unitLevel, Team unitTeam, IEnumerable<Equipment> equipments, CustomizationInfo customization, ButtonType button, StockableCardMode viewMode, int buildingCode = 0)
            : base(unitDefinition.Code, viewDefinition, button, viewMode, buildingCode)
        {
            InitInfo(unitDefinition, viewDefinition, unitLevel, unitTeam, equipments, customization); 
        }

        public UnitDefinition UnitDefinition
        {
            get { return this.unitDefinition; }
        }

        public UnitViewDefinition UnitViewDefinition
        {
            get { return this.unitViewDefinition; }
        }

        public int UnitLevel { get; private set; }

        public Team UnitTeam { get; private set; }

        public override string ViewPrefab
        {
            get { return "Cards/UnitCard"; }
        }

        public override bool CanImproveLevels
        {
            get { return ItemFacade.HasLeveler(ItemCode); }
        }

        public override int CurrentLevel
        {
            // -1 marks a unit without a leveler; the base production key then uses level 1.
            get { return CanImproveLevels ? UnitLevel : -1; }
        }

        public override int CurrentStock
        {
            get 
            {
                return base.CurrentStock;
            }
        }

        public string UnitName
        {
            get { return ViewDefinition.Name; }
        }

        public int UnitMaxLevel
        {
            get { return CanImproveLevels ? ItemFacade.GetUnitMaxLevel(ItemCode) : -1; }
        }

        public int UnitViewLevel
        {
            get { return ItemFacade.GetUnitViewLevel(ItemCode); }
        }

        public string CategoryIcon
        {
            get
            {
                // Red units take the codes of the equipment in their stats, or an empty list when
                // there is none; other teams take what the facade reports as equipped for this
                // unit code.
                var equipements = UnitTeam == Team.Red ? this.unitStats.Equipments != null ? unitStats.Equipments.Select(bs => bs.Definition.Code) : new int[] {} : UnitFacade.GetEquippedItems(ItemCode);
                var category = UnitFacade.GetUnitCategory(ItemCode, equipements);
                // A null category gives a null icon name; otherwise the icon name is the category
                // text with "Icon" appended.
                return category == null ? null : category + "Icon";
            }
        }

        public string ElementIcon
        {
            get
            {
                // Units without an element modifier return an empty string, which the element part
                // uses to hide its icon and background.
                return this.unitDefinition.ElementMod == null ? string.Empty : this.unitDefinition.ElementMod.Name + "Icon";
            }
        }

        public int MinDamage
        {
            get { return unitStats.TotalMinDamage; }
        }
        public int MaxDamage
        {
            get { return unitStats.TotalMaxDamage; }
        }
        public string DamageRange
        {
            // Both ends are shown as absolute values, so a minimum of -5 and a maximum of 12 read
            // "5-12".
            get { return Mathf.Abs(MinDamage) + "-" + Mathf.Abs(MaxDamage); }
        }
        public int HP
        {
            get { return unitStats.Hp; }
        }
        public int DamageReduction
        {
            get { return unitStats.TotalDamageReduction; }
        }
        public int MagicResistance
        {
            get { return unitStats.TotalMagicResistance; }
        }
        public float CriticalChance
        {
            get { return unitStats.TotalCriticalChance; }
        }
        public float EvasionChance
        {
            get { return unitStats.TotalEvasionChance; }
        }
        public string WorldId
        {
            get { return unitDefinition.WorldId; }
        }

        public SinglePortraitManager PortraitManager { get; set; }

        public string PrefabPath
        {
            // -1 is passed to GetFullPrefabPath, and the result is then composed with this card's
            // level and team.
            get { return UnitFacade.GetComposedData(ViewDefinition.GetFullPrefabPath(-1), UnitLevel, UnitTeam); }
        }

        public string AnimatorPath
        {
            get { return UnitFacade.GetComposedData(ViewDefinition.PortraitAnimator, UnitLevel, UnitTeam); }
        }

        public string HolderName
        {
            get { return ViewDefinition.HolderName; }
        }

        public string PortraitAnimation
        {
            // Locked cards stay on the idle animation; the others play the intro.
            get { return Locked ? "Idle" : "CardIntro"; }
        }

        public RarityCategory RarityCategory
        {
            get
            {
                // Heroes get their rarity from their stat object; other units get it from the item
                // code.
                if (IsHero)
                {
                    return HeroFacade.GetRarityCategory(unitStats);
                }
                else
                {
                    return ItemFacade.GetRarityCategory(ItemCode);
                }
            }
        }

        public bool UsesRunes { get { return !IsHero; } }

        public List<RuneInfo> GetEquippedRunesInfo
        {
            get {
                // Only the runes popup for a Blue unit reads runes by item code; every other case
                // lists the runes among the stats' equipment.
                if(isRunesPopup && UnitTeam == Team.Blue)
                {
                    return RunesFacade.GetRunesInfo(ItemCode);
                }
                return RunesFacade.GetRunesInfo(this.unitStats.Equipments);
            }
        }

        public int GetUnlockedRunesSlotsCount
        {
            get {
                // Red units always report three unlocked slots.
                return UnitTeam == Team.Red ? 3 : RunesFacade.GetUnlockedRunesSlotsCount(ItemCode);
            }
        }

        private bool IsHero
        {
            get { return UnitFacade.IsHero(unitDefinition.Code); }
        }

        private void InitInfo(UnitDefinition unitDefinition, ViewDefinition viewDefinition, int unitLevel, Team unitTeam, IEnumerable<Equipment> equipments, CustomizationInfo customization)
        {
            this.unitDefinition = unitDefinition;
            this.unitViewDefinition = unitDefinition.ViewDefinition;
            UnitLevel = unitLevel;
            UnitTeam = unitTeam;
            // The stat object is built with team None, whatever team the card shows; UnitTeam is
            // kept apart for prefab, equipment and rune choices.
            this.unitStats = new Unit(unitDefinition, UnitLevel, Calnorex.Game.Models.Units.UnitTeam.None, equipments, customization, null);
            // Replaces any earlier dictionary, so these nine interfaces are the only sub-models
            // found for this card.
            this.decorators = new Dictionary<System.Type, object>()
            {
                {typeof(IMeshPortraitCardModel),new MeshPortraitCardModelDecorator(this)},
                {typeof(ICardCostModel),new CardCostModelDecorator(this)},
                {typeof(IUnitCategoryModel),new UnitCategoryModelDecorator(this)},
                {typeof(ICardStatsModel),new CardStatsModelDecorator(this)},
                {typeof(ICardSkillsModel),new CardSkillsModelDecorator(this)},
                {typeof(ICardLevelModel),new CardLevelModelDecorator(this)},
                {typeof(IUnitElementModel),new UnitElementModelDecorator(this)},
                {typeof(ICardRunesModel),new CardRunesModelDecorator(this)},
                { typeof(IImagePortraitCardModel), new UI.Parts.Cards.Decorators.ImagePortraitCardModelDecorator(this) },
            };
        }

        public override Dictionary<string, object> GetLocReplaceObject()
        {
            var locReplace = base.GetLocReplaceObject();
            locReplace.Add("damage", DamageRange);
            locReplace.Add("health", HP);
            locReplace.Add("physicalDefense", DamageReduction);
            locReplace.Add("magicalDefense", MagicResistance);
            locReplace.Add("criticalChance", CriticalChance);
            locReplace.Add("evasionChance", EvasionChance);
            locReplace.Add("worldId",WorldId);

            // Levels are shown one lower: level 3 of 5 gives Current 2 and Total 4, and a unit
            // without a leveler has UnitMaxLevel -1, giving Total -2.
            locReplace.Add("Current", UnitLevel - 1);
            locReplace.Add("Total", UnitMaxLevel - 1);
            // Passed as the text "True" or "False", as bool.ToString gives.
            locReplace.Add("hasLevel", ItemFacade.HasLeveler(ItemCode).ToString());

            return locReplace;
        }

        public override Dictionary<string, string> GetNameReplace()
        {
            // Name substitutions come from the customization stored in the stat object.
            return unitStats.Customization.GetNameReplace();
        }
    }
}
