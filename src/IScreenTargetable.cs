using UnityEngine;

/// <summary>
/// Something the screen can point at, such as a tutorial's focus: where it stands on the screen.
/// </summary>
public interface IScreenTargetable
{
	/// <summary>
	/// The screen point, in pixels, of the object moved by the offset in world units.
	/// </summary>
	Vector2 GetScreenPosition(Vector3 offset);
}
