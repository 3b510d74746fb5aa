/*
 * Scene actor that marks an anchor by name and falls back to the GameObject's name when no name is
 * set.
 */
using UnityEngine;
using Calnorex.Commons.Actors;

/// <summary>
///  Anchor ViewControllers in one scene
/// </summary>
public class ViewAnchor : Actor
{
    public string Name;

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    protected override void Init()
    {
        if (string.IsNullOrEmpty(Name))
        {
            Name = gameObject.name;
        }
        
        base.Init();
    }

    public string NameOrDefault
    {
        get
        {
            // This fallback also works before Init has run, while Name may still be empty.
            return !string.IsNullOrEmpty(Name) ? Name : gameObject.name;
        }
    }
}
