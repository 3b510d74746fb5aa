#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Calnorex.Commons.Models.Views.Definitions
{
    /// <summary>
    /// How an item of one code is shown (view settings, "view"): its name, prefab, icon and atlas,
    /// animator, size and height, anchors and tags. Resources are looked for in the folder of the
    /// view's type.
    /// </summary>
    public class ViewDefinition
    {
        private readonly List<ViewPrefabDefinition> prefabs;

        public ViewDefinition(int code, string name, string animatorName, string holderName, ViewTypeDefinition type, int height,
            Vector3 size, string upgradeFx, string prefab, string atlasName, string iconName, string texture, string controller,
            bool enterable, int level, HashSet<string> tags, List<ViewAnchorDefinition> anchors, List<ViewPrefabDefinition> prefabs)
        {
            Code = code;
            Name = name;
            AnimatorName = animatorName;
            HolderName = holderName;
            Type = type;
            Height = height;
            Size = size;
            UpgradeFx = upgradeFx;
            Prefab = prefab;
            AtlasName = atlasName;
            IconName = iconName;
            Texture = texture;
            Controller = controller;
            Enterable = enterable;
            Level = level;
            Tags = tags ?? new HashSet<string>();
            Anchors = anchors ?? new List<ViewAnchorDefinition>();
            this.prefabs = prefabs ?? new List<ViewPrefabDefinition>();
        }

        public ViewDefinition(int code, string name, ViewTypeDefinition type, int height, string prefab, string atlasName, string iconName,
            string controller, bool enterable, int level, HashSet<string> tags, List<ViewAnchorDefinition> anchors)
            : this(code, name, name, name, type, height, Vector3.one, null, prefab, atlasName, iconName, null, controller, enterable, level, tags, anchors, null)
        {
        }

        public int Code { get; private set; }

        public string Name { get; private set; }

        public string AnimatorName { get; private set; }

        /// <summary>
        /// The name of the child that holds the view in a scene that places it.
        /// </summary>
        public string HolderName { get; private set; }

        public ViewTypeDefinition Type { get; private set; }

        public int Height { get; private set; }

        /// <summary>
        /// Tiles taken up: x by z.
        /// </summary>
        public Vector3 Size { get; private set; }

        public string UpgradeFx { get; private set; }

        public string Prefab { get; private set; }

        public string AtlasName { get; private set; }

        public string IconName { get; private set; }

        public string Texture { get; private set; }

        /// <summary>
        /// The class of the controller the view is given; null for the type's own.
        /// </summary>
        public string Controller { get; private set; }

        public bool Enterable { get; private set; }

        public int Level { get; private set; }

        public bool IsBroken { get; set; }

        public HashSet<string> Tags { get; private set; }

        public List<ViewAnchorDefinition> Anchors { get; private set; }

        public IList<ViewPrefabDefinition> Prefabs
        {
            get { return prefabs; }
        }

        public bool HasIconName
        {
            get { return !string.IsNullOrEmpty(IconName); }
        }

        public bool HasTag(string tag)
        {
            return Tags.Contains(tag);
        }

        /// <summary>
        /// The folder of the view's resources: its type's path.
        /// </summary>
        public string GetPrefabPath()
        {
            return Type != null ? Type.Path : string.Empty;
        }

        /// <summary>
        /// The resource path of the view's prefab, the view's name when it names none.
        /// </summary>
        public string GetFullPrefabPath()
        {
            return GetPrefabPath() + (string.IsNullOrEmpty(Prefab) ? Name : Prefab);
        }

        /// <summary>
        /// The prefab of one item: its own when the view has one for that item id.
        /// </summary>
        public string GetFullPrefabPath(int itemId)
        {
            ViewPrefabDefinition prefab = GetPrefab(itemId);
            return prefab != null ? GetPrefabPath() + prefab.Prefab : GetFullPrefabPath();
        }

        public int GetHeight(int itemId)
        {
            ViewPrefabDefinition prefab = GetPrefab(itemId);
            return prefab != null ? prefab.Height : Height;
        }

        public string GetFullAnimatorPath()
        {
            return GetPrefabPath() + "Animators/" + AnimatorName;
        }

        public string PortraitAnimator
        {
            get { return GetFullAnimatorPath() + "Portrait"; }
        }

        public string PresentationAnimator
        {
            get { return GetFullAnimatorPath() + "Presentation"; }
        }

        public string TransitionAnimator
        {
            get { return GetFullAnimatorPath() + "Transition"; }
        }

        public string CombatAnimator
        {
            get { return GetFullAnimatorPath() + "Combat"; }
        }

        private ViewPrefabDefinition GetPrefab(int itemId)
        {
            return prefabs.Find(prefab => prefab.ItemId == itemId);
        }

        public override string ToString()
        {
            return string.Format("View {0} ({1})", Name, Code);
        }
    }
}
