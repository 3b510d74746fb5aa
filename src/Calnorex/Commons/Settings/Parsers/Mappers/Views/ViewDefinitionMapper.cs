/*
 * Turns a view DTO into a ViewDefinition, resolving its type name against a dictionary of
 * already-mapped view types, so types must be mapped before views. Tags, anchors and per-item
 * prefabs are converted first, then the type name is checked, then empty names are filled with
 * defaults derived from the view name before construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings.Parsers.Dtos.Views;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Views
{
    public class ViewDefinitionMapper : IMapper, IMapper<ViewDefinition , ViewDefinitionDto , Dictionary<string , ViewTypeDefinition>>
    {
        public virtual ViewDefinition Map(ViewDefinitionDto source, Dictionary<string, ViewTypeDefinition> types)
        {
            HashSet<string> tags;
            // Tags are comma-separated and trimmed, so "a, b ,a" becomes {"a", "b"}; "a,,b" also
            // adds an empty-string tag.
            if (!string.IsNullOrEmpty(source.Tags))
                tags = new HashSet<string>(source.Tags.Split(',').Select(tag => tag.Trim()).ToArray());
            else
                tags = new HashSet<string>();

            var anchors = new List<ViewAnchorDefinition>();
            foreach (ViewAnchorDefinitionDto anchorDto in source.Anchors)
            {
                Vector3? localPosition = null;
                // An empty position string leaves the anchor without a local position instead of a
                // zero vector.
                if (!string.IsNullOrEmpty(anchorDto.LocalPosition))
                    localPosition = anchorDto.LocalPosition.ConvertTo<Vector3>();
                anchors.Add(new ViewAnchorDefinition(anchorDto.Bone, anchorDto.AnchorName, localPosition));
            }
                

            var prefabs = new List<ViewPrefabDefinition>();
            foreach (ViewPrefabDefinitionDto definitionDto in source.PrefabsById)
            {
                prefabs.Add(new ViewPrefabDefinition(definitionDto.ItemId,
                                                     definitionDto.Prefab,
                                                     definitionDto.Height));
            }

            // Checked after anchors and prefabs are built, so a bad anchor position is reported
            // before a missing type.
            if (string.IsNullOrEmpty(source.Type))
            {
                throw new ArgumentNullException(string.Format("No ViewType name defined for View [{0}]. Check view-config.xml", source.Name));
            }
            else if (!types.ContainsKey(source.Type))
            {
                throw new KeyNotFoundException(string.Format("No ViewType with the name [{0}] configured. Check view-config.xml", source.Type));
            }

            // Fallback chain: a view named "Tower" with no animator and no holder gets "Tower" for
            // both, and with no atlas it gets "TowerAtlas"; an empty controller becomes null.
            var animatorName = !string.IsNullOrEmpty(source.AnimatorName) ? source.AnimatorName : source.Name;
            var holderName = !string.IsNullOrEmpty(source.HolderName) ? source.HolderName : animatorName;
            var viewDefinition = new ViewDefinition(source.Code ,
                                                    source.Name,
                                                    animatorName,
                                                    holderName,
                                                    types[source.Type],
                                                    source.Height,
                                                    source.Size == null ? Vector3.one : source.Size.ConvertTo<Vector3>() ,
                                                    source.UpgradeFx ,
                                                    source.Prefab,
                                                    !string.IsNullOrEmpty(source.Atlas) ? source.Atlas : source.Name + "Atlas",
                                                    source.Icon,
                                                    source.Texture,
                                                    !string.IsNullOrEmpty(source.Controller) ? source.Controller : null,
                                                    source.Enterable,
                                                    source.Level,
                                                    tags,
                                                    anchors,
                                                    prefabs);
            // Set after construction because the constructor takes no broken flag.
            viewDefinition.IsBroken = source.IsBroken;
            return viewDefinition;
        }
    }
}
