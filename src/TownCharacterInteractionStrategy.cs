using Calnorex.Commons.Interaction;


/// <summary>
/// Forwards taps straight to the character controller, with no state machine and no context needed.
/// </summary>
public class TownCharacterInteractionStrategy : InteractionStrategy
{
	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}

	public override void Tap(UnityEngine.Vector3 hitPos)
	{
		((TownCharacterController) base.Controller).Tap();
    }
}
