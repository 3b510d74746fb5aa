using UnityEngine;

/// <summary>
/// A portrait of its own manager, shown alone: the player can turn its view about, and it can
/// show another prefab in place of its own.
/// </summary>
public class SingleViewPortrait : ViewPortrait
{
    public SingleViewPortrait(PortraitsManager manager, PortraitsContainer container, ActorViewController actorView)
        : base(manager, container, actorView)
    {
        InitialRotation = Quaternion.identity;
    }

    /// <summary>
    /// The rotation the view starts with, and goes back to on ResetRotation.
    /// </summary>
    public Quaternion InitialRotation { get; private set; }

    public Quaternion LocalRotation
    {
        get { return ActorView != null ? ActorView.transform.localRotation : InitialRotation; }
        set
        {
            if (ActorView != null)
            {
                ActorView.transform.localRotation = value;
            }
        }
    }

    public void Rotate(Vector3 axis, float angle)
    {
        LocalRotation = Quaternion.AngleAxis(angle, axis) * LocalRotation;
    }

    public void ResetRotation()
    {
        LocalRotation = InitialRotation;
    }

    /// <summary>
    /// Shows the prefab at prefabPath, playing the controller at animatorPath, under the stage's
    /// holder of that name, in place of the view before.
    /// </summary>
    public void UpdateView(string prefabPath, string animatorPath, string holderName)
    {
        Quaternion rotation = LocalRotation;
        SetView(PortraitsManager.LoadView(prefabPath, animatorPath));
        Container.PlaceView(ActorView, holderName);
        LocalRotation = rotation;
    }

    public void Remove()
    {
        Remove(true);
    }
}
