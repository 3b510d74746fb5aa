using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A 3D portrait shown in the interface: the view of a prefab on a stage of its own, away from
/// the world, drawn into the interface's textures while shown.
/// </summary>
public class ViewPortrait
{
    private const string CARD_OFF_ANIMATION = "CardOff";

    private readonly List<UITexture> renderTargets = new List<UITexture>();
    private readonly PortraitsManager manager;

    public ViewPortrait(PortraitsManager manager, PortraitsContainer container, ActorViewController actorView)
    {
        this.manager = manager;
        Container = container;
        PlayCardOff = true;
        SetView(actorView);
    }

    /// <summary>
    /// The stage the view stands on.
    /// </summary>
    public PortraitsContainer Container { get; private set; }

    public ActorViewController ActorView { get; private set; }

    /// <summary>
    /// Whether the stage is up; a portrait that is not enabled is not drawn.
    /// </summary>
    public bool Enabled
    {
        get { return Container.gameObject.activeSelf; }
        set { Container.gameObject.SetActive(value); }
    }

    /// <summary>
    /// Whether the view plays its card-off animation when the portrait is hidden.
    /// </summary>
    public bool PlayCardOff { get; set; }

    public void AddRenderTarget(UITexture renderTarget)
    {
        if (renderTarget != null && !renderTargets.Contains(renderTarget))
        {
            renderTargets.Add(renderTarget);
        }
    }

    public void Show()
    {
        SetTargetsEnabled(true);
    }

    public void Hide()
    {
        if (PlayCardOff && ActorView != null && ActorView.Animator != null)
        {
            ActorView.PlayAnimation(CARD_OFF_ANIMATION);
        }
        SetTargetsEnabled(false);
    }

    /// <summary>
    /// Takes the portrait out of its manager, and its stage out of the scene when asked.
    /// </summary>
    public void Remove(bool destroy)
    {
        manager.Release(this);
        renderTargets.Clear();
        if (destroy && Container != null)
        {
            Object.Destroy(Container.gameObject);
        }
    }

    /// <summary>
    /// Puts the view on the stage, in place of the one before.
    /// </summary>
    protected void SetView(ActorViewController actorView)
    {
        if (ActorView != null && ActorView != actorView)
        {
            Object.Destroy(ActorView.gameObject);
        }
        ActorView = actorView;
        if (actorView != null)
        {
            actorView.transform.parent = Container.transform;
            actorView.transform.localPosition = Vector3.zero;
            actorView.transform.localRotation = Quaternion.identity;
        }
    }

    private void SetTargetsEnabled(bool enabled)
    {
        foreach (UITexture renderTarget in renderTargets)
        {
            if (renderTarget != null)
            {
                renderTarget.enabled = enabled;
            }
        }
    }
}
