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

	/// <summary>
	/// While set, a tap goes to it instead of to the character (a task waiting for the tap).
	/// </summary>
	public System.Action TapDelegate;

	public override void Tap(UnityEngine.Vector3 hitPos)
	{
		if (TapDelegate != null)
		{
			TapDelegate();
			return;
		}
		((TownCharacterController) base.Controller).Tap();
    }
}
