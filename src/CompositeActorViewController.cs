using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// A view made of parts, each the instance of a prefab under one of the view's anchors (the
/// hero's equipment, one part a slot): a new part in a slot replaces the one there.
/// </summary>
public class CompositeActorViewController : ActorViewController
{
    private readonly Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();

    /// <summary>
    /// Puts the prefab at path in that slot, under the anchor named (the view itself for none).
    /// Unless keepAnimator, the part's own animator goes, so that the view's animator moves it.
    /// </summary>
    public void AddView(string slot, string prefabPath, bool keepAnimator, string parentAnchor)
    {
        RemoveView(slot);
        GameObject part = UnityUtils.LoadPrefab(prefabPath);
        part.name = slot;
        Transform parent = string.IsNullOrEmpty(parentAnchor) ? MeshContainer.transform : GetAnchor(parentAnchor);
        part.transform.AttachToParent(parent != null ? parent : transform);
        if (!keepAnimator)
        {
            foreach (Animator partAnimator in part.GetComponentsInChildren<Animator>(true))
            {
                Destroy(partAnimator);
            }
        }
        views[slot] = part;
    }

    /// <summary>
    /// Takes the part out of that slot, if any.
    /// </summary>
    public void RemoveView(string slot)
    {
        GameObject part;
        if (views.TryGetValue(slot, out part))
        {
            views.Remove(slot);
            if (part != null)
            {
                part.transform.parent = null;
                Destroy(part);
            }
        }
    }
}
