/// <summary>
/// A HUD that shows the sidebar's sign when the sidebar has something waiting for the player,
/// and checks it again when asked.
/// </summary>
public interface ISwitchSidebarSign
{
	void EvalSidebarSign();
}
