#region

using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Actors;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Models.Views.Game;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using UnityEngine;

#endregion

namespace Calnorex.Commons.Models.Items.Factories
{
    /// <summary>
    /// Makes the views of items: the prefab of the item's view (its name resolved with the
    /// parameters given, "unitLevel", "teamId", ...), with the controller and the interaction
    /// strategy that the view, or its type in the current game mode, names. An item's view is
    /// placed on the item's tile under the items' root and given the item's id.
    /// </summary>
    public class ItemViewFactory
    {
        public const string AnimatorExtension = ".controller";

        protected IItemService ItemService { get; set; }

        protected GameState GameState { get; set; }

        public IActorController CreateView(int itemId)
        {
            return CreateView(itemId, null);
        }

        public IActorController CreateView(int itemId, Dictionary<string, string> parameters)
        {
            Item item = ItemService.GetItem(itemId);
            ViewDefinition view = GetViewDefinition(item.Code);
            IActorController controller = Create(view, view.GetFullPrefabPath(itemId), parameters);
            controller.SetPosition(item.Position);
            controller.SetId(itemId);
            return controller;
        }

        /// <summary>
        /// Makes the item's view over a frame.
        /// </summary>
        public IEnumerator CreateViewAsync(int itemId)
        {
            yield return null;
            CreateView(itemId);
        }

        /// <summary>
        /// A view of that code with no item behind it (a character), at a tile.
        /// </summary>
        public IActorController CreateViewByCode(int code, Index2 index, Dictionary<string, string> parameters, Dictionary<string, string> extraActions)
        {
            ViewDefinition view = GetViewDefinition(code);
            IActorController controller = Create(view, view.GetFullPrefabPath(), Merge(parameters, extraActions));
            controller.SetPosition(index);
            return controller;
        }

        public IActorController CreateUnitViewByCode(int code, Index2 index, Dictionary<string, string> parameters)
        {
            return CreateViewByCode(code, index, parameters, null);
        }

        /// <summary>
        /// A new instance of the prefab, its animator the one at animatorPath.
        /// </summary>
        public ActorViewController GetActorView(string prefabPath, string animatorPath)
        {
            return GetActorView(prefabPath, animatorPath, null);
        }

        public ActorViewController GetActorView(string prefabPath, string animatorPath, Dictionary<string, string> localVars)
        {
            GameObject go = UnityUtils.LoadPrefab(Resolve(prefabPath, localVars));
            if (!string.IsNullOrEmpty(animatorPath))
            {
                ReplaceAnimator(go, Resolve(animatorPath, localVars), AnimatorExtension);
            }
            ActorViewController view = go.GetComponent<ActorViewController>();
            return view != null ? view : go.AddComponent<ActorViewController>();
        }

        public void ReplaceAnimator(GameObject go, string animatorPath)
        {
            ReplaceAnimator(go, animatorPath, AnimatorExtension);
        }

        /// <summary>
        /// The object's animator plays the controller at the path; an object with no animator is
        /// left as it is.
        /// </summary>
        public void ReplaceAnimator(GameObject go, string animatorPath, string extension)
        {
            Animator animator = go.GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.runtimeAnimatorController = AssetsManager.Load2<RuntimeAnimatorController>(animatorPath + extension);
            }
        }

        /// <summary>
        /// Adds the controller that the view names, or that its type names for the current game
        /// mode.
        /// </summary>
        public IActorController AddController(GameObject go, ViewDefinition view)
        {
            ViewTypeStateDefinition state = GetState(view);
            string controller = view.Controller ?? (state != null ? state.Controller : null);
            return (IActorController)go.AddComponent(GetType(controller));
        }

        /// <summary>
        /// Adds the interaction strategy that the view's type names for the current game mode,
        /// and hands it to the controller; none when the type names none.
        /// </summary>
        public InteractionStrategy AddStrategy(GameObject go, ViewDefinition view, IActorController controller, Dictionary<string, string> parameters)
        {
            ViewTypeStateDefinition state = GetState(view);
            if (state == null || string.IsNullOrEmpty(state.Strategy))
            {
                return null;
            }
            var strategy = (InteractionStrategy)go.AddComponent(GetType(state.Strategy));
            strategy.Controller = controller;
            controller.InteractionStrategy = strategy;
            return strategy;
        }

        private IActorController Create(ViewDefinition view, string prefabPath, Dictionary<string, string> parameters)
        {
            ActorViewController actorView = GetActorView(prefabPath, view.AnimatorName != null ? view.GetFullAnimatorPath() : null, parameters);
            var go = new GameObject(view.Name);
            if (ItemsRootController.Instance != null)
            {
                go.transform.AttachToParent(ItemsRootController.Instance.transform);
            }
            IActorController controller = AddController(go, view);
            AddStrategy(go, view, controller, parameters);
            controller.SetView(actorView);
            return controller;
        }

        private ViewTypeStateDefinition GetState(ViewDefinition view)
        {
            return GameState != null && GameState.Current != null ? view.Type.GetStateDefinition(GameState.Current.Name) : null;
        }

        private static ViewDefinition GetViewDefinition(int code)
        {
            return SettingsModel.Instance.GetSettings<ViewSettings>().GetViewDefinition(code);
        }

        private static Type GetType(string name)
        {
            Type type = name.GetCustomType();
            if (type == null)
            {
                throw new ArgumentException("Unknown class " + name);
            }
            return type;
        }

        private static string Resolve(string text, Dictionary<string, string> variables)
        {
            return variables != null ? NameResolver.Resolve(text, variables) : text;
        }

        private static Dictionary<string, string> Merge(Dictionary<string, string> first, Dictionary<string, string> second)
        {
            if (second == null)
            {
                return first;
            }
            var merged = first != null ? new Dictionary<string, string>(first) : new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in second)
            {
                merged[entry.Key] = entry.Value;
            }
            return merged;
        }
    }
}
