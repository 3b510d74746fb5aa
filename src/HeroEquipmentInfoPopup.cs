/*
 * Shows details for one hero equipment item: a 3D model or a 2D texture, the weapon category icon,
 * the first special skill found, a new ribbon, and buy or equip controls chosen from the item's
 * ownership, stock, lock and cost state. Create builds the popup through the popup manager and
 * assigns the hero popup, item and customization; the Setup coroutine then fills the view. Buy and
 * equip actions are forwarded to the hero popup, and Removing clears the portrait.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Unity;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Characters.Factory;
using Calnorex.Game.Combat;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Models.HeroCustomization;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.HeroCustomization;
using Calnorex.Game.UI.Parts.Cards.Decorators;
using Calnorex.Game.Utils;
using UnityEngine;

public class HeroEquipmentInfoPopup : GamePopup
    {
        public UISprite CategoryIcon;
        public GameObject CategoryIconContainer;

        public GameObject SkillIconContainer;
        public UISprite SkillIcon;
        public GameObject ElementIconContainer;
        public UISprite ElementIcon;

        public UILabel SkillDescription;

        public GameObject BuyContainer;
        public GameObject EquipContainer;
        public GameObject NewRibbonContainer;

        public GameObject Container3D;
        public GameObject Container2D;
        public UITexture EquipmentTexture3D;
        public UITexture EquipmentTexture2D;

        public LocaleFiller LocaleFiller;

        /// <summary>
        /// Assigned only by Create right after the manager builds the popup; UpdateItemInfo reads
        /// them, so they need to be set before Setup fills the view.
        /// </summary>
        private HeroPopup heroPopup;
        private HeroPopupItem item;
        private CustomizationInfo customization;

        private SinglePortraitManager equipmentPortraitManager;
        private SingleViewPortrait equipmentPortrait;

        private UnitSpecialSkillInfo skillInfo;

        //------------------ INIT ------------------//

        public static HeroEquipmentInfoPopup Create(HeroPopup heroPopup, HeroPopupItem item, CustomizationInfo customization)
        {
            var popupManager = Context.Instance.GetObject<PopupManager>("popupManager");
            var popup = popupManager.Create<HeroEquipmentInfoPopup>("Hero/HeroEquipmentInfoPopup", null);
            popup.heroPopup = heroPopup;
            popup.item = item;
            popup.customization = customization;
            return popup;
        }

        public HeroEquipmentInfoPopup()
        {
            LayerType = PopupLayerType.UI_3D;
            BlockScreen = true;
            BlockScreenTask = "DarkScreenBlocker";
            CloseOnBackgroundClick = false;
        }

        public override IEnumerator Setup()
        {

            // The first yield puts UpdateItemInfo on a later step of the coroutine rather than the
            // step that starts it.
            yield return null;

            // load item
            UpdateItemInfo();

            yield return null;
        }

        private HeroItemInfo ItemInfo
        {
            get
            {
                return item.ItemInfo;
            }
        }

        private bool Is3DItem
        {
            get
            {
                return ItemInfo.Definition.ViewDefinition.ShowView;
            }
        }

        private CombatStatsDefinition levelEquipmentDef
        {
            get
            {
                // Stats are always read from Levels at key 1; the same definition feeds both the
                // skill lookup and the bonus localization.
                return ItemInfo.Definition.Levels[1];
            }
        }

        private void UpdateItemInfo()
        {

            // Only one of the 3D and 2D containers is active, chosen by the view definition's
            // ShowView flag.
            Container3D.SetActive(Is3DItem);
            Container2D.SetActive(!Is3DItem);
            if (Is3DItem)
            {
                // create model
                CreateEquipmentPortait();
            }
            else
            {
                // set image
                NGUIUtils.ChangeTexture(EquipmentTexture2D, ItemInfo.ViewDef.Texture);
            }

            CategoryIconContainer.SetActive(ItemInfo.Definition.EquipmentType == EquipmentType.Weapon);
            if (ItemInfo.Definition.EquipmentType == EquipmentType.Weapon)
            {
                // The sprite name is the category mod's Name plus Icon, so a category named Sword
                // gives SwordIcon.
                CategoryIcon.spriteName = ItemInfo.Definition.CategoryMod.Name + "Icon";
            }

            // get special skills
            var specialSkillInfos = UnitSpecialSkillInfo.GetSpecialSkillInfos(levelEquipmentDef);
            // Skill1 is preferred and Skill2 is the fallback; if neither key exists skillInfo
            // stays null and both icons are hidden. Passive skills also hide the icons, though
            // UpdateSkillIcon still runs for them.
            skillInfo = null;
            if (!specialSkillInfos.TryGetValue("Skill1", out skillInfo))
            {
                specialSkillInfos.TryGetValue("Skill2", out skillInfo);
            }

            SkillIconContainer.SetActive(skillInfo != null && !skillInfo.Passive);
            ElementIconContainer.SetActive(skillInfo != null && !skillInfo.Passive);

            if (skillInfo != null)
            {
                // fill skill
                CombatUtils.UpdateSkillIcon(SkillIcon, ElementIcon, skillInfo.AttackDef);
            }

            // new ribbon
            NewRibbonContainer.SetActive(ItemInfo.New);

            // buy or equip
            BuyContainer.SetActive(ItemInfo.IsUser && !ItemInfo.Locked && !ItemInfo.InStock && ItemInfo.Costs != null);
            // Buy needs a user item that is unlocked, not in stock and has costs; Equip needs one
            // in stock, unlocked and not equipped. Since they require opposite InStock values,
            // both never show together.
            EquipContainer.SetActive(ItemInfo.IsUser && ItemInfo.InStock && !ItemInfo.Equipped && !ItemInfo.Locked);
            if (ItemInfo.Costs != null)
            {
                // Cost parts inside BuyContainer are refreshed whenever costs exist, even while
                // the container is hidden.
                UIPartUtils.UpdateUIPartControllers(BuyContainer, ItemInfo.Model);
            }

            UpdateLocalization();
        }

        private void UpdateLocalization()
        {
            // The level's bonus placeholders are combined with the item name and rarity before
            // LocaleFiller fills the labels.
            var replaceObj = levelEquipmentDef.GetBonusesLocalization();
            replaceObj.Add("equipmentName", ItemInfo.ViewDef.Name);
            replaceObj.Add("rarityType", ItemInfo.RarityCategory.Name);

            this.LocaleFiller.Refresh(replaceObj);

            // For non-weapons with a filled skill description, the localized passive-skill prefix
            // is prepended; this runs after the refresh so it prefixes the freshly filled text.
            if (ItemInfo.Definition.EquipmentType != EquipmentType.Weapon && !string.IsNullOrEmpty(SkillDescription.text))
            {
                SkillDescription.text = I18n.GetText("{#UI.SkillInfo.PassiveSkill}", I18n.DEFAULT_LIMIT) + SkillDescription.text;
            }
        }

        private void CreateEquipmentPortait()
        {
            // if it's armor equipment
            if (ItemInfo.Definition.EquipmentType == EquipmentType.Armor)
            {
                var heroFacade = Context.Instance.GetObject<HeroFacade>("heroFacade");

                // the helmet has to be also equiped in the hero in order for the armor to show up
                var equipments = new List<Equipment>();
                // The armor is previewed on a factory-built hero from two equipments, the base
                // helmet and this definition at 1, using the DisplayArmor argument and the given
                // customization.
                equipments.Add(heroFacade.GetEquipmentByTag("baseHeroHelmet"));
                equipments.Add(new Equipment(ItemInfo.Definition, 1));

                var factory = Context.Instance.GetObject<ShogunFactory>("shogunFactory");
                equipmentPortraitManager = factory.CreatePortrait(equipments, "DisplayArmor", customization, EquipmentTexture3D, false);
                equipmentPortrait = equipmentPortraitManager.Portrait;
            }
            else
            {
                // Weapons always use the male gender tag; other non-armor items use the
                // customization's gender. The tag goes to NameResolver for both the prefab path
                // and the animator controller path, built from the type path,
                // AnimatorControllers/Display and the equipment type name.
                var gender = ItemInfo.Definition.EquipmentType == EquipmentType.Weapon ? HeroGender.Male : customization.Gender;

                var objTags = new Dictionary<string, string> { { "gender", gender.ToString() } };
                var fqn = NameResolver.Resolve(ItemInfo.ViewDef.GetFullPrefabPath(-1), objTags);
                var controllerPath = NameResolver.Resolve(ItemInfo.ViewDef.Type.Path + "AnimatorControllers/Display" + ItemInfo.Definition.EquipmentType.ToString(), objTags);

                // load prefab
                equipmentPortraitManager = new SinglePortraitManager();
                equipmentPortrait = equipmentPortraitManager.CreatePortrait(fqn, controllerPath, ItemInfo.Definition.EquipmentType.ToString() + "/" + ItemInfo.ViewDef.HolderName, EquipmentTexture3D, "HeroEquipment");
            }

            // enable view
            equipmentPortrait.Show();
            equipmentPortrait.Enabled = true;
        }

        private void RemovePortrait()
        {
            // Manager and portrait are each null-checked and nulled on their own, so this does
            // nothing further when no 3D portrait was created or it was already removed.
            if (equipmentPortraitManager != null)
            {
                equipmentPortraitManager.Clear();
                equipmentPortraitManager = null;
            }

            if (equipmentPortrait != null)
            {
                equipmentPortrait.Remove();
                equipmentPortrait = null;
            }
        }

        //----------- EVENTOS CALLBACK DESDE UNITY GUI -----------//

        public void BuyPressed()
        {
            // Buying leaves this popup open; equipping forwards to the hero popup and then closes
            // it.
            heroPopup.BuyItem(item);
        }

        public void EquipPressed()
        {
            heroPopup.EquipNewItem(item);
            Close();
        }

        protected override void Removing()
        {
            base.Removing();

            RemovePortrait();
        }
    }
