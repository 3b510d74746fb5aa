using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;

/// <summary>
/// Makes the 3D portraits of the interface's cards (units, heroes, bosses, ships), each on a
/// stage of its own far from the world, and keeps them until they are removed. The ambient light
/// of the portraits is the scene's while they are drawn.
/// </summary>
public class PortraitsManager
{
    /// <summary>
    /// Where the stages stand, away from the world, one apart from the next.
    /// </summary>
    private static readonly Vector3 STAGES_ORIGIN = new Vector3(0f, -1000f, 0f);
    private static readonly Vector3 STAGES_SPACING = new Vector3(20f, 0f, 0f);

    private static PortraitsManager instance;

    protected readonly List<ViewPortrait> portraits = new List<ViewPortrait>();

    public static PortraitsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PortraitsManager();
            }
            return instance;
        }
    }

    public ViewPortrait CreatePortrait(string prefabPath, string animatorPath, UITexture renderTarget)
    {
        var portrait = new ViewPortrait(this, CreateStage("Portrait"), LoadView(prefabPath, animatorPath));
        portrait.AddRenderTarget(renderTarget);
        portraits.Add(portrait);
        return portrait;
    }

    /// <summary>
    /// Hides every portrait kept.
    /// </summary>
    public void HideCachedPortraits()
    {
        foreach (ViewPortrait portrait in portraits.ToArray())
        {
            portrait.Hide();
            portrait.Enabled = false;
        }
    }

    public void SetAmbientLight(Color color)
    {
        RenderSettings.ambientLight = color;
    }

    /// <summary>
    /// Forgets a portrait removed.
    /// </summary>
    public void Release(ViewPortrait portrait)
    {
        portraits.Remove(portrait);
    }

    /// <summary>
    /// A new stage of that name for one portrait: the prefab Portraits/stageName with its holders
    /// and anchors where there is one, else a bare one.
    /// </summary>
    protected PortraitsContainer CreateStage(string stageName)
    {
        GameObject prefab = Resources.Load<GameObject>("Portraits/" + stageName);
        GameObject stage = prefab != null ? Object.Instantiate(prefab) : new GameObject(stageName);
        stage.transform.position = STAGES_ORIGIN + STAGES_SPACING * portraits.Count;
        PortraitsContainer container = stage.GetComponent<PortraitsContainer>();
        if (container == null)
        {
            container = stage.AddComponent<PortraitsContainer>();
        }
        container.Manager = this;
        return container;
    }

    /// <summary>
    /// A new instance of the prefab, playing the controller at animatorPath; none for no prefab.
    /// </summary>
    public static ActorViewController LoadView(string prefabPath, string animatorPath)
    {
        if (string.IsNullOrEmpty(prefabPath))
        {
            return null;
        }
        return Context.Instance.GetObject<ItemViewFactory>("itemViewFactory").GetActorView(prefabPath, animatorPath);
    }
}
