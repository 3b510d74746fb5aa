/*
 * Creates and updates the shogun character's views from settings: portraits drawn into a UI
 * texture, and full actor controllers in the world. Every path reads the shogun view definition
 * through UnitSettings.ShogunDefinition.Code. It then resolves prefab and animator paths with
 * NameResolver, using the customization's name replacements. SetEquipments attaches a view for
 * each visible equipment piece, merges the anchor definitions, sets the animator controller and
 * applies the skin and hair colors. The animator normally comes from the first weapon's view
 * definition, and the methods that need a weapon throw when the equipment has none.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Calnorex.Commons.Loading;
using Calnorex.Commons.Materials;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Characters.Controller;
using Calnorex.Commons.Models.Views;
using Calnorex.Game.Settings.Units;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;

namespace Calnorex.Game.Characters.Factory
{
    public class ShogunFactory
    {
        /// <summary>
        /// Reads the settings from SettingsModel on every access instead of caching a reference.
        /// </summary>
        private static ViewSettings viewSettings
        {
            get { return SettingsModel.Instance.GetSettings<ViewSettings>(); }
        }

        private static UnitSettings unitSettings
        {
            get { return SettingsModel.Instance.GetSettings<UnitSettings>(); }
        }

        #region Creation
        /// <summary>
        /// First creates the portrait with an animator under the shogun type's path plus the weapon
        /// controller and "Card". SetEquipments then sets the animator again from the weapon view
        /// type's path with the same suffix. For example, a weapon Controller "Katana" ends in
        /// "AnimatorControllers/KatanaCard".
        /// </summary>
        public SinglePortraitManager CreatePortrait(IEnumerable<Equipment> equipments, CustomizationInfo customization, UITexture renderTarget, bool setAnchors)
        {
            var weaponView = GetWeaponView(equipments);
            if (weaponView != null)
            {
                var actorPath = "Card";
                var shogunDef = viewSettings.GetViewDefinition(unitSettings.ShogunDefinition.Code);

                string animatorPath = shogunDef.Type.Path + "AnimatorControllers/" + weaponView.Controller + actorPath;

                var portraitManager = CreatePortraitBase(animatorPath, customization, renderTarget);
                // The cast requires the portrait's ActorView to be a CompositeActorViewController,
                // or it throws InvalidCastException.
                SetEquipments((CompositeActorViewController)portraitManager.Portrait.ActorView, equipments, customization, actorPath);

                portraitManager.Portrait.Container.UpdateAmbient(true);

                return portraitManager;
            }
            else
            {
                // Reached when no equipment piece has EquipmentType.Weapon.
                throw new Exception("Shogun has no Weapon definied! It requires an equipment piece with the 'weapon' equipmentType. Check combat-config.xml.");
            }
        }

        /// <summary>
        /// The caller gives an animator path relative to the shogun type's AnimatorControllers
        /// folder, so no weapon is needed. The same combined path goes to SetEquipments, which
        /// resolves the name replacements on it.
        /// </summary>
        public SinglePortraitManager CreatePortrait(IEnumerable<Equipment> equipments, string animatorPath, CustomizationInfo customization, UITexture renderTarget, bool setAnchors)
        {
            var shogunDef = viewSettings.GetViewDefinition(unitSettings.ShogunDefinition.Code);
            var animatorResolvedPath = shogunDef.Type.Path + "AnimatorControllers/" + animatorPath;
            var portraitManager = CreatePortraitBase(animatorResolvedPath, customization, renderTarget);
            ShogunFactory.SetEquipments((CompositeActorViewController)portraitManager.Portrait.ActorView, equipments, animatorResolvedPath, customization);

            portraitManager.Portrait.Container.UpdateAmbient(true);

            return portraitManager;
        }

        /// <summary>
        /// Resolves the prefab and animator paths with the customization replacements and creates
        /// one portrait with the "Hero" tag. Callers reach that portrait through the returned
        /// manager's Portrait property.
        /// </summary>
        private SinglePortraitManager CreatePortraitBase(string animatorPath, CustomizationInfo customization, UITexture renderTarget)
        {
            var replaceDict = customization.GetNameReplace();

            var shogunDef = viewSettings.GetViewDefinition(unitSettings.ShogunDefinition.Code);
            string prefabName = NameResolver.Resolve(shogunDef.GetFullPrefabPath(-1), replaceDict);

            animatorPath = NameResolver.Resolve(animatorPath, replaceDict);

            var portraitManager = new SinglePortraitManager();
            var newPortrait = portraitManager.CreatePortrait(prefabName, animatorPath, shogunDef.HolderName, renderTarget, "Hero");

            return portraitManager;
        }

        /// <summary>
        /// Reuses an existing portrait instead of creating one. Here the animator path is built
        /// from the weapon view type's path and resolved before UpdateView.
        /// </summary>
        public void UpdatePortrait(SingleViewPortrait viewPortait, IEnumerable<Equipment> equipments, CustomizationInfo customization)
        {
            var weaponView = GetWeaponView(equipments);
            if (weaponView != null)
            {
                var replaceDict = customization.GetNameReplace();

                var shogunDef = viewSettings.GetViewDefinition(unitSettings.ShogunDefinition.Code);
                string prefabName = NameResolver.Resolve(shogunDef.GetFullPrefabPath(-1), replaceDict);

                string actorPath = "Card";
                string animatorPath = NameResolver.Resolve(weaponView.Type.Path + "AnimatorControllers/" + weaponView.Controller + actorPath, replaceDict);

                viewPortait.UpdateView(prefabName, animatorPath, shogunDef.HolderName);
                SetEquipments((CompositeActorViewController)viewPortait.ActorView, equipments, customization, actorPath);
                viewPortait.Container.UpdateAmbient(true);
            }
            else
            {
                throw new Exception("Shogun has no Weapon definied! It requires an equipment piece with the 'weapon' equipmentType. Check combat-config.xml.");
            }
        }

        /// <summary>
        /// Returns the view definition of the first weapon found, so any later weapons are ignored.
        /// Returns null when there is no weapon.
        /// </summary>
        private static ViewDefinition GetWeaponView(IEnumerable<Equipment> equipments)
        {
            foreach (Equipment equipment in equipments)
            {
                if (equipment.Definition.EquipmentType == EquipmentType.Weapon)
                {
                    return viewSettings.GetViewDefinition(equipment.Definition.Code);
                }
            }

            return null;
        }
        #endregion

        #region Creates a controller for Shogun
        /// <summary>
        /// With an empty suffix, the animator is named by the weapon controller alone.
        /// </summary>
        public ActorController CreateController(IEnumerable<Equipment> equipments, CustomizationInfo customization, float? scale = null)
        {
            return CreateController(equipments, customization, string.Empty, scale);
        }

        /// <summary>
        /// Creates a named root, adds an ActorController of the type chosen by the definition or
        /// game state, and adds the interaction strategy class named by the current state. It then
        /// instantiates and attaches the customized view and equips it.
        /// </summary>
        public ActorController CreateController(IEnumerable<Equipment> equipments, CustomizationInfo customization, string animatorSuffix, float? scale = null)
        {
            GameState gameState = Context.Instance.GetObject<GameState>("gameState");
            var definition = viewSettings.GetViewDefinition(unitSettings.ShogunDefinition.Code);

            GameObject shogunGO = new GameObject();
            // For example, a definition Name "Shogun" with Code "s1" gives the name "Shogun-s1".
            shogunGO.name = string.Format("{0}-{1}", definition.Name, definition.Code);

            ActorController shogunController = AddController(shogunGO, definition, gameState);

            string state = gameState.Current.Name;
            var viewTypeState = definition.Type.GetStateDefinition(state);
            string controllerClass = viewTypeState.Strategy;
            // If the named type does not derive from InteractionStrategy, the as cast gives null
            // and the next line throws.
            InteractionStrategy interactionStrategy = shogunGO.AddComponent(Calnorex.Commons.Utils.Reflection.ReflectionHelper.GetCustomType(controllerClass)) as InteractionStrategy;
            interactionStrategy.Controller = shogunController;

            string prefabPath = definition.GetFullPrefabPath(-1);
            var viewController = ShogunFactory.GetActorView(prefabPath, customization);
            shogunController.SetView(viewController, scale);

            SetEquipments(viewController, equipments, customization, animatorSuffix);

            return shogunController;
        }

        /// <summary>
        /// Builds the animator path as the weapon view type's path, then "AnimatorControllers/",
        /// then the weapon controller, then the suffix. For example, "Units/Weapon/" with "Katana"
        /// and "Card" gives "Units/Weapon/AnimatorControllers/KatanaCard".
        /// </summary>
        public static void SetEquipments(CompositeActorViewController viewController, IEnumerable<Equipment> equipments, CustomizationInfo customization, string animatorSuffix)
        {
            var weaponView = GetWeaponView(equipments);
            if (weaponView != null)
            {
                ShogunFactory.SetEquipments(viewController, equipments, weaponView.Type.Path + "AnimatorControllers/" + weaponView.Controller + animatorSuffix, customization);
            }
            else
            {
                throw new Exception("Shogun has no Weapon definied! It requires an equipment piece with the 'weapon' equipmentType. Check combat-config.xml.");
            }
        }

        public static void SetEquipments(CompositeActorViewController viewController, IEnumerable<Equipment> equipments, string animatorPath, CustomizationInfo customization)
        {
            // Copies the shogun's anchors into a new list, so adding equipment anchors leaves the
            // settings' own list unchanged.
            List<ViewAnchorDefinition> anchorDefs = new List<ViewAnchorDefinition>(viewSettings.GetViewDefinition(unitSettings.ShogunDefinition.Code).Anchors);
            foreach (Equipment equipment in equipments)
            {
                // Only equipment whose view is shown gets a part and adds its anchors.
                if (equipment.Definition.ViewDefinition.ShowView)
                {
                    ShogunFactory.SetEquipmentPart(viewController, equipment, customization);
                    anchorDefs.AddRange(viewSettings.GetViewDefinition(equipment.Definition.Code).Anchors);
                }
            }

            // Prefab anchors are reset before the merged definitions are applied.
            viewController.ResetPrefabAnchors();
            viewController.SetAnchorsDef(anchorDefs);

            string animatorControllerPath = NameResolver.Resolve(animatorPath, customization.GetNameReplace());
            // The animator controller is loaded from the resolved path with the ".controller"
            // extension.
            viewController.SetAnimator(animatorControllerPath, ".controller");

            UpdateCustomizationColors(viewController, customization);
        }

        /// <summary>
        /// Each part is keyed by its equipment type name, and any existing view under that key is
        /// removed first. Equipping the same slot again therefore replaces the part instead of
        /// stacking a second one.
        /// </summary>
        private static void SetEquipmentPart(CompositeActorViewController viewController, Equipment equipment, CustomizationInfo customization)
        {
            EquipmentType equipmentType = equipment.Definition.EquipmentType;
            viewController.RemoveView(equipmentType.ToString());
            var equipmentDef = viewSettings.GetViewDefinition(equipment.Definition.Code);
            string equipmentPrefabPath = NameResolver.Resolve(equipmentDef.GetFullPrefabPath(-1), customization.GetNameReplace());
            viewController.AddView(equipmentType.ToString(), equipmentPrefabPath, false, equipment.Definition.ViewDefinition.ParentAnchor);
        }

        /// <summary>
        /// Loads the prefab from the resolved path and instantiates it. Any failure is thrown again
        /// as a plain Exception with the path appended; only the original message is kept, not its
        /// type or stack trace.
        /// </summary>
        public static CompositeActorViewController GetActorView(string prefabPath, CustomizationInfo customization)
        {
            prefabPath = NameResolver.Resolve(prefabPath, customization.GetNameReplace());
            try
            {
                GameObject prefab = AssetsManager.LoadPrefab<GameObject>(prefabPath);
                GameObject shogunGO = (GameObject)GameObject.Instantiate(prefab);
                CompositeActorViewController viewController = shogunGO.GetComponent<CompositeActorViewController>();
                return viewController;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message + " In ShogunFactory with prefabPath '" + prefabPath + "'.");
            }
        }

        /// <summary>
        /// The controller's RequiredScope is set to the current game state's name.
        /// </summary>
        private ActorController AddController(GameObject shogunGO, ViewDefinition definition, GameState gameState)
        {
            ActorController controller = shogunGO.AddComponent(ReflectionHelper.GetCustomType(GetViewDefController(definition, gameState))) as ActorController;
            controller.RequiredScope = gameState.Current.Name;
            return controller;
        }

        /// <summary>
        /// The definition's own Controller takes precedence. When it is null or empty, the
        /// controller of the type's definition for the current state is used.
        /// </summary>
        private string GetViewDefController(ViewDefinition definition, GameState gameState)
        {
            if (string.IsNullOrEmpty(definition.Controller))
            {
                return definition.Type.GetStateDefinition(gameState.Current.Name).Controller;
            }
            return definition.Controller;
        }

        /// <summary>
        /// Sets the "_Color" shader property to the skin color and "_Color2" to the hair color on
        /// the materials under the view's MeshContainer.
        /// </summary>
        public static void UpdateCustomizationColors(CompositeActorViewController viewController, CustomizationInfo customization)
        {
            MaterialsManager materialsManager = new MaterialsManager(viewController.MeshContainer);
            materialsManager.SetMaterialsColor("_Color", customization.ShaderSkinColor);
            materialsManager.SetMaterialsColor("_Color2", customization.ShaderHairColor);
        }
        #endregion
    }
}
