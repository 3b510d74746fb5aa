namespace Calnorex.Commons.World
{
	/// <summary>
	/// Whether the world switcher stays in a world or is going from one to another.
	/// </summary>
	public enum WorldSwitcherStatus
	{
		IN_WORLD,
		TRANSITION
	}
}
