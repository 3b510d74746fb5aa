namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
	/// <summary>
	/// Marks the DTOs of the unlock conditions a lock is made of.
	/// </summary>
	public interface IUnlockConditionDto
	{
	}
}
