/*
 * Forwards each tap to the linked controller's own interaction strategy.
 */
using UnityEngine;
public class PortalCharacterInteractive : LinkedItemInteractionStrategy
{
	public PortalCharacterInteractive()
	{
	}

    public override void Tap(Vector3 hitPos)
    {
        this.Controller.InteractionStrategy.Tap(hitPos);
    }
}
